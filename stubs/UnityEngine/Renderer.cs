// Stand-in for the Unity engine (the host), which is not rebuilt here.
namespace UnityEngine
{
	// Data only; nothing is drawn.
	public class Renderer : Component
	{
		public bool enabled = true;
		public bool receiveShadows = true;
		public bool castShadows = true;
		Material[] mats = new Material[0]; // replaced, never changed in place

		public Material sharedMaterial {
			get { return mats.Length > 0 ? mats[0] : null; }
			set { Material[] m = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1]; m[0] = value; mats = m; }
		}

		public Material[] sharedMaterials {
			get { return (Material[])mats.Clone(); }
			set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		// First access swaps in copies owned by this renderer, as in the engine.
		Material instance(Material m)
		{
			if (m == null || m.owner == this) return m;
			Material c = new Material(m);
			c.name = m.name + " (Instance)";
			c.owner = this;
			return c;
		}

		public Material material {
			get {
				if (mats.Length == 0) sharedMaterial = new Material(Shader.Find("Diffuse"));
				Material m = instance(mats[0]);
				if (m != mats[0]) sharedMaterial = m;
				return m;
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials {
			get {
				Material[] m = new Material[mats.Length];
				for (int i = 0; i < m.Length; i++) m[i] = instance(mats[i]);
				mats = m;
				return (Material[])m.Clone();
			}
			set { sharedMaterials = value; }
		}

		// World box of the local bounds through the transform.
		internal Bounds worldBounds(Bounds local)
		{
			Transform t = transform;
			Vector3 mn = local.min, mx = local.max;
			Bounds b = new Bounds(t.TransformPoint(mn), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z)));
			return b;
		}

		// From the text of a TextMesh, else the MeshFilter's mesh, else a unit box at the position.
		public virtual Bounds bounds {
			get {
				TextMesh tm = GetComponent<TextMesh>();
				if (tm != null) return worldBounds(tm.localBounds());
				MeshFilter mf = GetComponent<MeshFilter>();
				if (mf != null && mf.sharedMesh != null) return worldBounds(mf.sharedMesh.bounds);
				return new Bounds(transform.position, Vector3.one);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;

		public override Bounds bounds {
			get { return sharedMesh != null ? worldBounds(sharedMesh.bounds) : base.bounds; }
		}
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}
}
