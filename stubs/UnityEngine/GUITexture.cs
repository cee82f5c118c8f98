// Stand-in for the Unity engine (the host), which is not rebuilt here.
namespace UnityEngine
{
	// A screen-space image placed by pixelInset; nothing is drawn.
	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Texture texture;
	}
}
