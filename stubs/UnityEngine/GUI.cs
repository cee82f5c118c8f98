// Stand-in for the Unity engine (the host), which is not rebuilt here.
namespace UnityEngine
{
	public enum FocusType { Native, Keyboard, Passive }

	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;

		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState();
		public GUIStyleState onHover = new GUIStyleState();
		public GUIStyleState onActive = new GUIStyleState();
		public int fontSize = 0;
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public bool wordWrap = false;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal = copy(other.normal); hover = copy(other.hover); active = copy(other.active);
			onNormal = copy(other.onNormal); onHover = copy(other.onHover); onActive = copy(other.onActive);
			fontSize = other.fontSize; alignment = other.alignment; wordWrap = other.wordWrap;
		}

		static GUIStyleState copy(GUIStyleState s)
		{
			GUIStyleState c = new GUIStyleState();
			c.textColor = s.textColor;
			c.background = s.background;
			return c;
		}

		// A style named after a skin style ("button", "box", ...).
		public static implicit operator GUIStyle(string styleName)
		{
			GUIStyle s = new GUIStyle();
			s.name = styleName;
			return s;
		}
	}

	public static class GUIUtility
	{
		static int nextId = 1;

		/// <summary>
		/// Counts up without end and ignores focus; Unity gives ids by call order within each
		/// event, so the same control keeps its id.
		/// </summary>
		public static int GetControlID(FocusType focus) { return nextId++; }
	}

	// Immediate-mode controls: nothing is drawn; a control reacts to a MouseUp inside its rect
	// (Event.current, GUI coordinates with y down).
	public static class GUI
	{
		public static bool enabled = true;

		static bool clicked(Rect r)
		{
			Event e = Event.current;
			// Any MouseUp inside counts, even one from a press that began elsewhere; Unity's
			// button needs both the press and the release on it.
			return enabled && e != null && e.type == EventType.MouseUp && r.Contains(e.mousePosition);
		}

		public static bool Button(Rect r, string text, GUIStyle style) { return clicked(r); }
		public static bool Button(Rect r, Texture image) { return clicked(r); }
		public static bool Button(Rect r, GUIContent content, GUIStyle style) { return clicked(r); }

		public static void Box(Rect r, string text, GUIStyle style) { }

		public static int SelectionGrid(Rect r, int selected, GUIContent[] contents, int xCount, GUIStyle style) { return grid(r, selected, contents.Length, xCount); }

		// The cell clicked, else the given index. Cells fill the rect in rows of xCount.
		static int grid(Rect r, int selected, int count, int xCount)
		{
			if (count == 0 || !clicked(r)) return selected;
			if (xCount < 1) xCount = 1;
			int rows = (count + xCount - 1) / xCount;
			Vector2 p = Event.current.mousePosition;
			int col = (int)((p.x - r.x) / (r.width / xCount));
			int row = (int)((p.y - r.y) / (r.height / rows));
			int i = row * xCount + col;
			return i < count ? i : selected;
		}
	}
}
