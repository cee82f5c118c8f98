using UnityEngine;

/// <summary>
/// Touch-drag camera look, fed by BtnSwipeLook. Drag deltas (pixels) times sensitivity times
/// LOOK_FACTOR are gathered between two of its Updates; lookDelta then holds them for one frame
/// (x = yaw to the right, y = pitch up, in degrees) for the player / camera code to apply.
/// </summary>
public class SwipeLook : SimpleGUIElement
{
	public static string MSG_ACTIVATE = "onActivate";	// sent to objects the player walks into
	public static float LOOK_FACTOR = 0.01f;
	
	public float sensitivity = 50f;
	public Vector2 lookDelta;
	
	protected Vector2 pendingDelta;
	
	void Update()
	{
		lookDelta = pendingDelta;
		pendingDelta = Vector2.zero;
	}
	
	// Press and release (the base processActivated / processDeactivated / processReleased) need
	// nothing here: only drags move the view.
	public override bool processActiveContinued(Vector2 pos, Vector2 delta, int fingerId)
	{
		pendingDelta += delta * sensitivity * LOOK_FACTOR;
		return true;
	}
}
