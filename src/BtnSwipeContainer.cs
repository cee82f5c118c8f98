using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Slides a container between hidden and shown positions by a vertical swipe or gamepad input,
/// optionally pausing through modal elements.
/// </summary>
public class BtnSwipeContainer : SimpleGUIElement
{
	public SimpleGUIContainer targetContainer;
	public float minRelX = 0.3f;
	public float maxRelX = 0.7f;
	public float minRelY = 0.0f;
	public float maxRelY = 0.85f;
	
	public Vector2 posHidden;
	public Vector2 posShown;
	public bool customShown43 = false;
	public Vector2 posShown43;
	public bool customShown169 = false;
	public Vector2 posShown169;

	public bool pauseWhenShown = false;
	public SimpleGUIContainer containerHideWhenShown;
	
	public InputHandler.ControllerInput controlAxisShow;
	public InputHandler.ControllerInput controlBtnShow;
	
	public InputHandler.ControllerInput controlAxis;
	// extra axis?  Allow two.  e.g. LeftTrigger and RightTrigger axes for inventory.
	public InputHandler.ControllerInput controlAxis2;
	public bool invertControlAxis2 = false;
	
	public bool controlAutoBtnPress = false;
	public InputHandler.ControllerInput controlBtnPress;

	protected float screenXMin;
	protected float screenXMax;
	protected float screenYMin;
	protected float screenYMax;
	protected float minSwipeDistance;
	
	bool consumeEvent;
	
	public override void init()
	{
		// The swipe area is fixed in pixels here, so a later change in screen size is not picked
		// up.
		screenXMin = this.minRelX * Screen.width;
		screenXMax = this.maxRelX * Screen.width;
		screenYMin = this.minRelY * Screen.height;
		screenYMax = this.maxRelY * Screen.height;
		// A swipe must cover 4% of screen height, e.g. 43.2 px at 1080 px.
		minSwipeDistance = 0.04f * Screen.height;
		
		// if we haven't specificed the target container, just use the container 
		// that maps to this element itself:
		//
		if (targetContainer == null)
		{
			targetContainer = GetComponent<SimpleGUIContainer>();
		}
		
		SimpleGUI.instance.addSwipeEventElement(this);
		
		// Replaces the shown position once for the current aspect; other aspects keep the default.
		if (SimpleGUI.aspect == SimpleGUI.ScreenAspect.Aspect4x3)
		{
			if (customShown43)
			{
				posShown = posShown43;
			}
		}
		else if (SimpleGUI.aspect == SimpleGUI.ScreenAspect.Aspect16x9)
		{
			if (customShown169)
			{
				posShown = posShown169;
			}
		}
	}
	
	
	
	public override bool processSwipe(Vector2 posStart, Vector2 posEnd)
	{
		// verify that this swipe started from
		// the appropriate location
		if (!isInMyRect(posStart))
			return false;
		
		// verify that this was a valid swipe (not a click)
		//
		if (Vector2.Distance(posStart, posEnd) < minSwipeDistance)
			return false;
		
		// verify that this was an upwards (to show) or
		// downwards (to hide) motion
		//
		if ((posEnd - posStart).y > 0)
		{
			// up - show
			moveToShownPos();
		}
		else
		{
			// down - hide
			moveToHiddenPos();
		}
			
		// Reports the swipe as handled so no other element gets it.
		return true;
	}
	
	
	protected bool isShown()
	{
		// Counts as shown only when enabled and exactly at the shown position, so mid-animation it
		// is not.
		if (targetContainer.isEnabled && targetContainer.relPos == posShown)
			return true;
		else
			return false;
	}

	// can be overridden to handle more details on what happens
	// when the list is first shown
	protected virtual void onMoveToShown()
	{
	}
	
	// if another element has consumed the
	// event, we will not get to process it first, so we
	// need to handle the case of the list being hidden
	// after such an event.
	
	void LateUpdate()
	{
		// If the container was hidden by something else, the modal lock it set would stay, so it
		// is cleared and time restored here.
		if (!targetContainer.isEnabled && SimpleGUI.instance.isModalElement (this))
		{
			SimpleGUI.instance.clearModal();
			
			Time.timeScale = 1;
		}
	}
	

	public void moveToShownPos()
	{	
		// Avoids restarting the animation and calling onMoveToShown again when already there.
		if (targetContainer.relPos != posShown)
		{
			onMoveToShown();
			targetContainer.animateToPositionGuiRelative(posShown, 0f, 0.5f);
		}
		
		// Runs even when already shown, so the modal list is refreshed from the current children.
		if (pauseWhenShown)
		{
			List<SimpleGUIElement> listExceptions = new List<SimpleGUIElement>();
			listExceptions.Add(this);
			listExceptions.Add(targetContainer);
			listExceptions.AddRange(targetContainer.getChildren());
			
			SimpleGUI.instance.setModalElements (listExceptions);
		}
		
		if (containerHideWhenShown != null && containerHideWhenShown.isEnabled)
		{
			containerHideWhenShown.hide(true);
		}
	}	

	// can be overridden to handle more details on what happens
	// when the list is moved to the hidden pos
	protected virtual void onMoveToHidden()
	{
	}
	

	public void moveToHiddenPos()
	{
		// can be overridden to add functionality
		onMoveToHidden();

		if (targetContainer.relPos != posHidden)
		{
			targetContainer.animateToPositionGuiRelative(posHidden, 0f, 0.5f);

			// The modal lock is cleared only when a move actually starts.
			if (pauseWhenShown)
			{
				SimpleGUI.instance.clearModal();
				
				if (!MyGameMgr.getInstance().isGamePaused())
				{
				}
			}
		}
	}
	
	
	protected bool isInMyRect(Vector3 pos)
	{	
		if (pos.x < this.screenXMin)
			return false;
		else if (pos.x > this.screenXMax)
			return false;
		else if (pos.y < this.screenYMin)
			return false;
		else if (pos.y > this.screenYMax)
			return false;
		else
			return true;
	}
	

	// for custom controller navigation
	//
	public override void processController()
	{
		if (isShown())
		{
			// check axis 1 (and axis 2 if that doesn't work)
			//
			if (controlAxis != InputHandler.ControllerInput.NONE)
			{
				// The second axis is tried only when the first did nothing.
				if (!targetContainer.processControllerAxis(controlAxis, false))
				{
					if (controlAxis2 != InputHandler.ControllerInput.NONE)
					{
						targetContainer.processControllerAxis(controlAxis2, invertControlAxis2);
					}
				}
			}

			// if press button is set, ask container to select current item:
			//
			if (controlBtnPress != InputHandler.ControllerInput.NONE && targetContainer.enableSelection && 
				InputHandler.instance.mapControllerInput[controlBtnPress].getButtonDown())
			{		
				// Selecting an item also closes the panel.
				targetContainer.simulatePressSelection();
						
				moveToHiddenPos();
			}
			else if (controlAxisShow != InputHandler.ControllerInput.NONE)
			{
				// check to see if we should hide the container:
				//
				int axis = InputHandler.instance.mapControllerInput[controlAxisShow].getAxisDiscreteWithInterval();
				// A discrete value of -1 on the show axis hides; 1 shows.
				if (axis == -1)
				{
					moveToHiddenPos();
				}
			}
			
		}
		// if not shown, see if button shows
		else 
		{
			// A disabled container can't be slid in.
			if (targetContainer.isEnabled) 
			{
				if (controlAxisShow != InputHandler.ControllerInput.NONE)
				{
					// check to see if we should show the container:
					//
					int axis = InputHandler.instance.mapControllerInput[controlAxisShow].getAxisDiscreteWithInterval();
					if (axis == 1)
					{
						moveToShownPos();
					}
				}

				if (controlBtnShow != InputHandler.ControllerInput.NONE && 
						InputHandler.instance.mapControllerInput[controlBtnShow].getButtonDown())
				{
					moveToShownPos();
				}
			}
		}	
	}
}
