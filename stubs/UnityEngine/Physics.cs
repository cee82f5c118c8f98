// Stand-in for the Unity engine (the host), which is not rebuilt here.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	// Plain geometric queries against the world bounds (AABB) of the enabled colliders on active
	// objects whose layer is in the mask. Triggers are hit too (the engine's default).
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public const int AllLayers = -1;

		internal static List<Collider> colliders(int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in (Collider[])Object.FindObjectsOfType(typeof(Collider))) {
				if (c != null && c.enabled && c.gameObject.activeInHierarchy && ((1 << c.gameObject.layer) & layerMask) != 0)
					list.Add(c);
			}
			return list;
		}

		// Ray against a box: entry distance and the face normal; a ray starting inside misses.
		static bool rayBox(Vector3 o, Vector3 d, Bounds b, float maxDistance, out float dist, out Vector3 normal)
		{
			dist = 0;
			normal = Vector3.zero;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			float sign = 0;
			Vector3 mn = b.min, mx = b.max;
			for (int i = 0; i < 3; i++) {
				if (System.Math.Abs(d[i]) < 1e-12f) {
					if (o[i] < mn[i] || o[i] > mx[i]) return false;
					continue;
				}
				float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
				float s = -1;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; s = 1; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (axis < 0 || tmin < 0 || tmin > maxDistance) return false;
			dist = tmin;
			normal[axis] = sign;
			return true;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			bool found = false;
			foreach (Collider c in colliders(layerMask)) {
				float dist;
				Vector3 n;
				if (rayBox(origin, d, c.bounds, maxDistance, out dist, out n) && (!found || dist < hitInfo.distance)) {
					found = true;
					hitInfo.distance = dist;
					hitInfo.normal = n;
					hitInfo.point = origin + d * dist;
					hitInfo.collider = c;
				}
			}
			return found;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> hits = new List<Collider>();
			foreach (Collider c in colliders(layerMask))
				if (c.bounds.SqrDistance(position) <= radius * radius) hits.Add(c);
			return hits.ToArray();
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			foreach (Collider c in colliders(layerMask))
				if (c.bounds.SqrDistance(position) <= radius * radius) return true;
			return false;
		}

		// A sphere swept along the direction: rays from points sampled along the capsule axis
		// against each box grown by the radius. Colliders already overlapping at the start are missed.
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			bool found = false;
			const int samples = 5;
			foreach (Collider c in colliders(layerMask)) {
				Bounds b = c.bounds;
				b.Expand(radius * 2f);
				for (int i = 0; i < samples; i++) {
					Vector3 o = Vector3.Lerp(point1, point2, i / (float)(samples - 1));
					float dist;
					Vector3 n;
					if (rayBox(o, d, b, maxDistance, out dist, out n) && (!found || dist < hitInfo.distance)) {
						found = true;
						hitInfo.distance = dist;
						hitInfo.normal = n;
						hitInfo.point = o + d * dist - n * radius;
						hitInfo.collider = c;
					}
				}
			}
			return found;
		}
	}
}
