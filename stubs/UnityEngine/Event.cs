// Stand-in for the Unity engine (the host), which is not rebuilt here.
namespace UnityEngine
{
	// The GUI event being handled; Host.guiEvent sets it for the next OnGUI pass.
	public class Event
	{
		public static Event current;

		public EventType type;
		public Vector2 mousePosition;
	}

	public enum EventType
	{
		MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6,
		Repaint = 7, Layout = 8, DragUpdated = 9, DragPerform = 10, Ignore = 11, Used = 12,
		ValidateCommand = 13, ExecuteCommand = 14, DragExited = 15, ContextClick = 16
	}
}
