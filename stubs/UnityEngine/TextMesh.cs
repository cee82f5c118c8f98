// Stand-in for the Unity engine (the host), which is not rebuilt here.
using System;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum TextAlignment { Left, Center, Right }

	// Nothing is drawn; a Renderer on the same object measures the text from localBounds.
	public class TextMesh : Component
	{
		public string text = "";
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public TextAlignment alignment = TextAlignment.Left;
		public int fontSize = 0;
		public float characterSize = 1f;
		public float lineSpacing = 1f;
		public float offsetZ = 0f;

		// Rough size: each character 0.1 x 0.2 units times characterSize (fontSize 16 as the unit),
		// placed around the origin by the anchor.
		internal Bounds localBounds()
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			float unit = characterSize * (fontSize > 0 ? fontSize / 16f : 1f);
			float w = 0.1f * unit * longest, h = 0.2f * unit * lineSpacing * lines.Length;
			int a = (int)anchor;
			float cx = (a % 3 == 0) ? w / 2 : (a % 3 == 1) ? 0 : -w / 2;
			float cy = (a / 3 == 0) ? -h / 2 : (a / 3 == 1) ? 0 : h / 2;
			return new Bounds(new Vector3(cx, cy, offsetZ), new Vector3(w, h, 0));
		}
	}
}
