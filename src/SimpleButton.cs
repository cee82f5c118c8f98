using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A quad that fires onEvent(this) on its SimpleEventHandlers (on objHandler, then on its own
/// object) when released, and with sendActivateEvent also when pressed or left while pressed;
/// btnState tells which. inputKey presses it from the keyboard.
/// </summary>
[AddComponentMenu("SimpleGUI/SimpleButton")]
public class SimpleButton : SimpleQuad
{
	public enum ButtonState
	{
		BTN_DEACTIVATED,
		BTN_ACTIVATED,
		BTN_RELEASED
	}
	
	public ButtonState btnState = ButtonState.BTN_DEACTIVATED;
	public KeyCode inputKey = KeyCode.None;
	public bool sendActivateEvent = false;	// also fire on press and on leaving while pressed (hold buttons)
	public GameObject objHandler;
	
	protected List<SimpleEventHandler> btnHandlers = new List<SimpleEventHandler>();
	
	public override void init()
	{
		if (initialized == true)
		{
			return;
		}
		base.init();
		
		if (objHandler != null)
		{
			btnHandlers.AddRange(objHandler.GetComponents<SimpleEventHandler>());
		}
		btnHandlers.AddRange(gameObject.GetComponents<SimpleEventHandler>());
		
		btnState = ButtonState.BTN_DEACTIVATED;
		SimpleGUI.instance.addElement(this, true);
	}
	
	protected void fireEvent()
	{
		foreach (SimpleEventHandler handler in btnHandlers)
		{
			handler.onEvent(this);
		}
	}
	
	public override void onShow()
	{
		base.onShow();
		calcScreenRect();
		foreach (SimpleEventHandler handler in btnHandlers)
		{
			handler.onShowElement(this);
		}
	}
	
	public override bool processActivated(Vector2 pos, int fingerId)
	{
		btnState = ButtonState.BTN_ACTIVATED;
		if (sendActivateEvent) fireEvent();
		return true;
	}
	
	/// <summary> The pointer left the button while pressed: no release will follow. </summary>
	public override bool processDeactivated(Vector2 pos, int fingerId)
	{
		btnState = ButtonState.BTN_DEACTIVATED;
		if (sendActivateEvent) fireEvent();
		return true;
	}
	
	public override bool processReleased(Vector2 pos, int fingerId)
	{
		btnState = ButtonState.BTN_RELEASED;
		fireEvent();
		return true;
	}
	
	/// <summary> Acts as if tapped: a press, then a release. </summary>
	public void simulatePress()
	{
		Vector2 pos = getCurrentScreenPos();
		processActivated(pos, 0);
		processReleased(pos, 0);
	}
}
