using UnityEngine;

/// <summary>
/// Touch-drag look, fed by BtnSwipeLook: a horizontal drag turns the player, sensitivity times
/// LOOK_FACTOR degrees per pixel.
/// </summary>
public class SwipeLook : SimpleGUIElement
{
	public static string MSG_ACTIVATE = "onActivate";	// sent to the objects the player activates
	public static float LOOK_FACTOR = 0.01f;
	
	public float sensitivity = 50f;
	
	// Press and release (the base processActivated / processDeactivated / processReleased) need
	// nothing here: only drags move the view.
	public override bool processActiveContinued(Vector2 pos, Vector2 delta, int fingerId)
	{
		GameActorPlayer.instance.myTransform.Rotate(Vector3.up, delta.x * sensitivity * LOOK_FACTOR);
		return true;
	}
}
