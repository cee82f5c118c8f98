// Stand-in for the Unity engine (the host), which is not rebuilt here.
namespace UnityEngine
{
	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public static class RenderSettings
	{
		public static bool fog = false;
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static float fogDensity = 0.01f;
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogStartDistance = 0f;
		public static float fogEndDistance = 300f;
	}

	public static class QualitySettings
	{
		public static readonly string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int level = 5;

		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = System.Math.Max(0, System.Math.Min(index, names.Length - 1)); }
	}

	public static class Graphics
	{
		// Nothing is drawn; the host lists the meshes queued for the current frame.
		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer, Camera camera)
		{
			Host.meshDraws.Add(new MeshDraw { mesh = mesh, position = position, rotation = rotation, material = material, layer = layer, camera = camera });
		}
	}

	// One Graphics.DrawMesh call of the current frame.
	public class MeshDraw
	{
		public Mesh mesh;
		public Vector3 position;
		public Quaternion rotation;
		public Material material;
		public int layer;
		public Camera camera;
	}

	public class Light : Behaviour
	{
	}
}
