/*
 * A horizontal slider made of a bar quad with a child thumb quad. elemFloat, clamped to 0..1,
 * places the thumb centre between the bar's left and right track ends on screen. A press grabs the
 * slider for one finger, and each move or release turns the pointer x into a fraction. Controller
 * axes step the fraction by frame time. Each such change is reported through onEvent to every
 * handler gathered in init; the slider moves nothing but its own thumb.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("SimpleGUI/SimpleSlider")]
public class SimpleSlider : SimpleQuad
{
    #region Members
	protected float screenSizeSlider;
	/// <summary>
	/// Half the thumb's screen width, measured once in init; it keeps the thumb centre inset from
	/// both bar ends.
	/// </summary>
	protected float sliderHalfScreenSize;
	
	protected SimpleQuad btnSlider;
	protected Transform tButton;
	
	// Might configure slider via prefab with quad
	public Vector2 uvSliderButton;
	public Vector2 uvSliderSize = new Vector2(1,1);
	public GameObject objHandler;
	
	// This will work for high-frequency round analog controllers
	public InputHandler.ControllerInput controlAxis = InputHandler.ControllerInput.NONE;
	public InputHandler.ControllerInput controlAxis2 = InputHandler.ControllerInput.NONE;
	protected bool isGrabbed = false;
	/// <summary>
	/// Finger that grabbed the slider, or -1 after release or hide; isInBounds matches it so
	/// another finger cannot hold the grab.
	/// </summary>
	protected int fingerId;
	float scratchAxisValue;
	public Material matSliderButton;
	
	protected List<SimpleEventHandler> btnHandlers = new List<SimpleEventHandler>();
	#endregion
    
    #region Unity Function
    public override void init()
	{
		if (initialized == true)
		{
			return;
		}
		// Saved before base.init so the thumb is sized from the configured height rather than the
		// aspect-adjusted one. With a screen-relative size, the converted world size is taken
		// instead.
		Vector2 unadjustedSize = size;
		base.init();
		if (sizeIsScreenRel)
		{
			unadjustedSize = size;
		}
		if (objHandler != null)
		{
			SimpleEventHandler[] objHandlers = objHandler.GetComponents < SimpleEventHandler > ();
			foreach(SimpleEventHandler ev in objHandlers) {
				btnHandlers.Add(ev);
			}
		}
		
		SimpleEventHandler[] ownHandlers = gameObject.GetComponents < SimpleEventHandler > ();
		foreach(SimpleEventHandler ev in ownHandlers) {
			btnHandlers.Add(ev);
		}
		
		if (btnHandlers.Count < 1) {
			print("Warning no button handlers for slide : " + gameObject.name); // EXPLODE GRACEFULLY!
		}
		
		SimpleGUI.instance.addElement(this, true);
		
		// Make container childf afterwards because updateMesh requires a valid UV value
		GameObject objSlider = new GameObject("SliderButton");
		tButton = objSlider.transform;
		btnSlider = (SimpleQuad)objSlider.AddComponent(typeof(SimpleQuad));
		if (matSliderButton != null)
		{
			btnSlider.mat = matSliderButton;	
		}
		else
		{
			btnSlider.mat = mat;	
		}
		btnSlider.anchorPoint = AnchorPoint.CENTER;
		btnSlider.guiLayer = guiLayer;
		btnSlider.relPos = Vector2.zero;
		btnSlider.useAutoLayout = false;
		// The thumb is square and as tall as the bar; for example, an 8 by 1 bar gives a 1 by 1
		// thumb.
		btnSlider.size = new Vector2(unadjustedSize.y, unadjustedSize.y);
		btnSlider.uvLL = uvSliderButton;
		btnSlider.uvSize = uvSliderSize;
		btnSlider.isEnabled = isEnabled;
		tButton.parent = myTransform;
		btnSlider.init();
		// Raises the thumb's render queue by one over its own material's value, so the thumb draws
		// after it.
		btnSlider.getMeshRenderer().material.renderQueue += 1;

		tButton.parent = myTransform;
		tButton.localPosition = Vector3.zero;
		// Half the thumb's screen width bounds how far its centre may travel.
		sliderHalfScreenSize = btnSlider.r.getWidth() * 0.5f;
		updateSlider(elemFloat);
	}
	
	public override void calcScreenRect()
	{
		screenLL = myCam.WorldToScreenPoint(myTransform.TransformPoint(myVertices[0]));
		screenUR = myCam.WorldToScreenPoint(myTransform.TransformPoint(myVertices[2]));
		r.Set(screenLL.x, screenLL.y, screenUR.x - screenLL.x, screenUR.y - screenLL.y);
		
	}
	
	public override void onShow()
	{
		// Showing keeps the current value and only re-places the thumb after recomputing the bar's
		// rect.
		meshRenderer.enabled = true;
		btnSlider.getMeshRenderer().enabled = true;
		calcScreenRect();
		updateSlider(elemFloat);
		
		if (btnHandlers != null) {
			foreach(SimpleEventHandler ev in btnHandlers)
				ev.onShowElement(this);
		}
	}
	
	public override void onHide()
	{
		meshRenderer.enabled = false;
		btnSlider.getMeshRenderer().enabled = false;
		isGrabbed = false;
		fingerId = -1;
	}
    #endregion
    
    #region Thumb Slider
    /// <summary>
    /// Clamps t into elemFloat and places the thumb at that fraction between the track ends,
    /// keeping its current screen y. For example, track ends at 110 and 290 with t 0.5 put the
    /// thumb centre at x 200.
    /// </summary>
    public void updateSlider(float t)
	{
		elemFloat = Mathf.Clamp(t, 0, 1);

		Vector2 sliderPos = getCurrentScreenPos(); 
		float sliderX = Mathf.Lerp(screenLL.x + sliderHalfScreenSize, screenUR.x - sliderHalfScreenSize, elemFloat);
		btnSlider.setPositionScreenAbsolute(new Vector2(sliderX, sliderPos.y));
		
	}
	
	// Updates a Scrollbar based on an input values screen absolute position
	public void updateFromScreenPos(Vector2 screenPos)
	{
		// Pointer x is clamped to the track ends, so a press beyond either end gives exactly 0 or
		// 1. For example, ends at 110 and 290 with x 155 give 0.25.
		Vector2 newPos = screenPos;
		float currentLeft = screenLL.x + sliderHalfScreenSize;
		float currentRight = screenUR.x - sliderHalfScreenSize;
		if ( newPos.x < currentLeft )
		{
			newPos.x = currentLeft;
		}
		if ( newPos.x > currentRight )
		{
			newPos.x = currentRight;
		}		
		// based on newPos determine slider update amount
		float t = (newPos.x - currentLeft)/(currentRight - currentLeft);
		updateSlider(t);
	}
	#endregion
    #region Input Functions
    public override bool processActivated(Vector2 pos, int fingerId)
	{
		// Records the grabbing finger; movement is applied only by processActiveContinued and
		// processReleased.
		isGrabbed = true;
		this.fingerId = fingerId;
		return true;
	}
	
	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		updateFromScreenPos( pos );
		foreach(SimpleEventHandler ev in btnHandlers) {
			ev.onEvent(this);
		}
		return true;
	}
	
	public override bool processReleased(Vector2 pos, int fingerId)
	{
		// The release applies the final position and notifies handlers, then frees the grab for
		// any finger.
		updateFromScreenPos( pos );
		foreach(SimpleEventHandler ev in btnHandlers) {
			ev.onEvent(this);
		}
		isGrabbed = false;
		this.fingerId = -1;
		return true;
	}
	
	
	public override void processController () {
		if ( controlAxis != InputHandler.ControllerInput.NONE )
		{
			// controlAxis2 is tried only when controlAxis is set and caused no change.
			if ( ! processControllerAxis( controlAxis ) && controlAxis2 != InputHandler.ControllerInput.NONE )
			{
				processControllerAxis( controlAxis2 );
			}
		}
	}
	
	// Process Change in scroll container based on controller or joytick input
	protected virtual bool processControllerAxis ( InputHandler.ControllerInput axis )
	{
		// Steps the value by the axis value times real frame time, only while this element is
		// selected and the axis is non-zero; updateSlider clamps the result.
		if ( isContainerSelection() && InputHandler.instance.mapControllerInput[axis].getAxis() != 0.0f)
		{
			updateSlider(elemFloat + (InputHandler.instance.mapControllerInput[axis].getAxis() * SimpleGUI.instance.timeDeltaReal));
			foreach(SimpleEventHandler ev in btnHandlers) {
				ev.onEvent(this);
			}
			return true;
		}
		return false;
	}

	public override bool isInBounds(Vector2 pos, int fingerId)
	{
		// Accepts any position from the finger holding the grab; otherwise, only positions inside
		// the bar's rect are accepted.
		if ( isGrabbed && fingerId == this.fingerId)
			return true;
		if (r.Contains(pos))
			return true;
		return false;
	}
    #endregion
}
