// Stand-in for the Unity engine (the host), which is not rebuilt here.
using System;

namespace UnityEngine
{
	// Projection through the camera's Transform; screen origin bottom-left, in pixels of
	// Screen.width x Screen.height (scaled by rect). View depth is along the camera's forward.
	public class Camera : Behaviour
	{
		public bool orthographic = false;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public int cullingMask = -1;
		public float[] layerCullDistances = new float[32];
		public Rect rect = new Rect(0, 0, 1, 1);
		float fixedAspect = -1f;

		[Obsolete] public float near { get { return nearClipPlane; } set { nearClipPlane = value; } }
		[Obsolete] public float far { get { return farClipPlane; } set { farClipPlane = value; } }

		public Rect pixelRect {
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}

		public float aspect {
			get {
				if (fixedAspect > 0) return fixedAspect;
				Rect p = pixelRect;
				return p.height > 0 ? p.width / p.height : 1f;
			}
			set { fixedAspect = value; }
		}

		static bool usable(Camera c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

		// The first enabled camera tagged "MainCamera", else the first enabled camera.
		public static Camera main {
			get {
				Camera[] all = allCameras;
				foreach (Camera c in all)
					if (c.gameObject.tag == "MainCamera") return c;
				return all.Length > 0 ? all[0] : null;
			}
		}

		public static Camera[] allCameras {
			get { return Array.FindAll((Camera[])Object.FindObjectsOfType(typeof(Camera)), usable); }
		}

		// Half extents of the view at view depth z.
		Vector2 halfSize(float z)
		{
			float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			return new Vector2(h * aspect, h);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Transform t = transform;
			Vector3 v = Quaternion.Inverse(t.rotation) * (p - t.position);
			Vector2 hs = halfSize(v.z);
			if (hs.y == 0) return new Vector3(0.5f, 0.5f, v.z);
			return new Vector3(0.5f + 0.5f * v.x / hs.x, 0.5f + 0.5f * v.y / hs.y, v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Transform t = transform;
			Vector2 hs = halfSize(p.z);
			Vector3 v = new Vector3((p.x - 0.5f) * 2f * hs.x, (p.y - 0.5f) * 2f * hs.y, p.z);
			return t.position + t.rotation * v;
		}

		public Vector3 ViewportToScreenPoint(Vector3 p)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 p)
		{
			Rect r = pixelRect;
			return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }

		// z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }

		public Ray ViewportPointToRay(Vector3 p)
		{
			Vector3 o = ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			Vector3 d = orthographic ? transform.forward : o - transform.position;
			return new Ray(o, d);
		}

		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
	}
}
