// Stand-in for the Unity engine (the host), which is not rebuilt here.
namespace UnityEngine
{
	// Plain mesh data; nothing is drawn. Arrays are copied in and out, as in the engine.
	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		Color[] cols = new Color[0];
		int[] tris = new int[0];
		internal Object owner; // the MeshFilter that made this instance copy

		public Bounds bounds;

		public Mesh() { name = ""; }

		internal Mesh copy()
		{
			Mesh m = new Mesh();
			m.name = name + " Instance";
			m.verts = verts; m.uvs = uvs; m.cols = cols; m.tris = tris;
			m.bounds = bounds;
			return m;
		}

		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); RecalculateBounds(); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])cols.Clone(); } set { cols = (Color[])value.Clone(); } }
		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); RecalculateBounds(); } }

		public void Clear()
		{
			verts = new Vector3[0]; uvs = new Vector2[0];
			cols = new Color[0]; tris = new int[0]; bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (verts.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(verts[0], Vector3.zero);
			foreach (Vector3 v in verts) b.Encapsulate(v);
			bounds = b;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		// First access swaps in a copy of the shared mesh owned by this filter, as in the engine.
		public Mesh mesh {
			get {
				if (sharedMesh == null) {
					sharedMesh = new Mesh();
					sharedMesh.owner = this;
				} else if (sharedMesh.owner != this) {
					sharedMesh = sharedMesh.copy();
					sharedMesh.owner = this;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}
}
