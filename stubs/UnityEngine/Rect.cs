// Stand-in for the Unity engine (the host), which is not rebuilt here.
namespace UnityEngine
{
	public struct Rect
	{
		float mx, my, mw, mh;

		public Rect(float x, float y, float width, float height) { mx = x; my = y; mw = width; mh = height; }
		public Rect(Rect r) { mx = r.mx; my = r.my; mw = r.mw; mh = r.mh; }

		public float x { get { return mx; } set { mx = value; } }
		public float y { get { return my; } set { my = value; } }
		public float width { get { return mw; } set { mw = value; } }
		public float height { get { return mh; } set { mh = value; } }

		// Setting a min edge keeps the max edge, as in the engine.
		public float xMin { get { return mx; } set { float xm = xMax; mx = value; mw = xm - mx; } }
		public float yMin { get { return my; } set { float ym = yMax; my = value; mh = ym - my; } }
		public float xMax { get { return mx + mw; } set { mw = value - mx; } }
		public float yMax { get { return my + mh; } set { mh = value - my; } }

		// Half-open like the engine's: min edges inside, max edges outside; handles negative sizes.
		public bool Contains(Vector2 p)
		{
			float x0 = System.Math.Min(mx, mx + mw), x1 = System.Math.Max(mx, mx + mw);
			float y0 = System.Math.Min(my, my + mh), y1 = System.Math.Max(my, my + mh);
			return p.x >= x0 && p.x < x1 && p.y >= y0 && p.y < y1;
		}

		public static bool operator ==(Rect a, Rect b) { return a.mx == b.mx && a.my == b.my && a.mw == b.mw && a.mh == b.mh; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
		public override bool Equals(object o) { return o is Rect && this == (Rect)o; }
		public override int GetHashCode() { return mx.GetHashCode() ^ (mw.GetHashCode() << 2) ^ (my.GetHashCode() >> 2) ^ (mh.GetHashCode() >> 1); }
		public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", mx, my, mw, mh); }
	}
}
