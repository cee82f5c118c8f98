// Stand-in for the Unity engine (the host), which is not rebuilt here.
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 originValue, directionValue;

		public Ray(Vector3 origin, Vector3 direction) { originValue = origin; directionValue = direction.normalized; }

		public Vector3 origin { get { return originValue; } set { originValue = value; } }
		public Vector3 direction { get { return directionValue; } set { directionValue = value.normalized; } }

		public override string ToString() { return "Origin: " + originValue + ", Dir: " + directionValue; }
	}
}
