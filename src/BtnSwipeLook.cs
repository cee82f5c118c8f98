/*
 * Forwards touch activation, drag, deactivation and release from an animated button to the scene's
 * SwipeLook object, but only while look is enabled through setEnableLook.
 */
using UnityEngine;


public class BtnSwipeLook : AnimatedButtonHandler
{
	protected SwipeLook swipeLook;
	protected bool enableLook = false;

	// Use this for initialization
	void Start ()
	{
		swipeLook = GameObject.Find("SwipeLook").GetComponent<SwipeLook>();
	}
	
	
	public void setEnableLook(bool b)
	{
		enableLook = b;
		if (!enableLook)
		{
		}		
	}
	
	
	public override void processButtonActivated(AnimatedButton btn, Vector2 pos, int fingerId)
	{
		if (enableLook)
		{
			swipeLook.processActivated(pos, fingerId);
		}
	}
	
	public override void processButtonActiveContinued(AnimatedButton btn, Vector2 pos, Vector2 posDelta, int fingerId)
	{		
		if (enableLook && btn.power >= 0)
		{
			// Drag deltas are halved before being forwarded, and drags are passed on only while
			// the button's power is zero or more.
			swipeLook.processActiveContinued(pos, posDelta * 0.5f, fingerId);
		}
	}
	
	public override void processButtonDeactivated(AnimatedButton btn, Vector2 pos, int fingerId)
	{
		if (enableLook)
		{
			swipeLook.processDeactivated(pos, fingerId);
		}
	}
	
	public override void processButtonReleased(AnimatedButton btn, Vector2 pos, int fingerId)
	{
		if (enableLook)
		{
			swipeLook.processReleased(pos, fingerId);
		}
	}
}
