/*
 * A GUI button that can be dragged. Activation records the finger and marks the button grabbed,
 * each continued contact shifts its relative position by the finger's movement, and release or
 * deactivation lets go. While the button is grabbed, isInBounds accepts that finger anywhere on
 * screen, so the drag is not lost when the finger outruns the button. Event handlers are gathered
 * at init from objHandler and from this GameObject. They are notified on release, and also on
 * activate and deactivate when sendActivateEvent is set.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("SimpleGUI/MoveableButton")]
public class MoveableButton : SimpleButton {
	
	public bool sendActivateEvent = false;	//sends event from HOLD state
	public GameObject objHandler;
	
	protected bool isGrabbed = false;
	protected int fingerId = -1;
	protected List<SimpleEventHandler> btnHandlers = new List<SimpleEventHandler>();
	
	public override void init ()
	{
		// initialized comes from the base class, and the early return keeps handlers from being
		// added twice.
		if (initialized == true) return;
		
		base.init();
		
		fingerId = -1;
		isGrabbed = false;
		
		createQuad();
		
		//Initialize the event handler scripts attached to this gameobject
		if (objHandler != null) {
			SimpleEventHandler[] handlers = objHandler.GetComponents<SimpleEventHandler>();
			foreach (SimpleEventHandler handler in handlers)
			{
				btnHandlers.Add(handler);
			}
		}
		
		SimpleEventHandler[] ownHandlers = gameObject.GetComponents<SimpleEventHandler>();
		foreach (SimpleEventHandler handler in ownHandlers)
		{
			btnHandlers.Add(handler);
		}
	
		if (btnHandlers == null)
		{
			MonoBehaviour.print("Warning: Button handler is null for Button: " + gameObject.name);
		}
		else 
		if (btnHandlers.Count<1)
		{
			MonoBehaviour.print ("Warning no button handlers for button : " + gameObject.name);
		}
			
		btnState = ButtonState.BTN_DEACTIVATED;
		
		SimpleGUI.instance.addElement(this, true);
	}
	
	public override void onShow()
	{
		meshRenderer.enabled = true;
		calcScreenRect();

		fingerId = -1;
		isGrabbed = false;
		
		if (btnHandlers != null)
		{
			foreach (SimpleEventHandler handler in btnHandlers)
			{
				handler.onShowElement(this);	
			}
		}
	}
	
	public override bool processActivated(Vector2 pos, int fingerId)
	{
		btnState = ButtonState.BTN_ACTIVATED;
		
		this.fingerId = fingerId;
		isGrabbed = true;
		
		if (sendActivateEvent == true)
		{
			if (btnHandlers != null)
			{
				foreach (SimpleEventHandler handler in btnHandlers)
				{
					handler.onEvent(this);
				}
			}
		}
		
		return true;
	}
	
	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		Vector2 relPosDelta = screenToRel(posDelta);
		// Only y is negated after conversion, so x moves in the same direction as the screen
		// delta.
		relPosDelta.y *= -1;
		
		Vector2 posMove = relPos+relPosDelta;
		
		setPositionGuiRelative(posMove);
		
		return true;
	}
	
	public override bool processDeactivated(Vector2 pos, int fingerId)
	{
		btnState = ButtonState.BTN_DEACTIVATED;
		
		if (sendActivateEvent == true)
		{
			if (btnHandlers != null)
			{
				foreach (SimpleEventHandler handler in btnHandlers)
				{
					handler.onEvent(this);
				}
			}
		}

		fingerId = -1;
		// Clearing isGrabbed makes isInBounds fall back to the rectangle test.
		isGrabbed = false;
		
		return true;
	}
	
	public override bool processReleased(Vector2 pos, int fingerId)
	{
		btnState = ButtonState.BTN_RELEASED;
		
		if (btnHandlers != null)
		{
			foreach (SimpleEventHandler handler in btnHandlers)
			{
				handler.onEvent(this);
			}
		}
		
		fingerId = -1;
		isGrabbed = false;
		
		return true;
	}
	
	/// <summary>
	/// The grabbed finger counts as in bounds even outside r; any other finger needs r to contain
	/// pos.
	/// </summary>
	public override bool isInBounds(Vector2 pos, int fingerId)
	{
		if (isGrabbed && fingerId == this.fingerId)
		{
			return true;	
		}
		else if (r.Contains(pos))
		{
			return true;	
		}
		
		return false;
	}
}
