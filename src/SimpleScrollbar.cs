/*
 * A vertical scrollbar quad that scrolls a target container between the container's minY and maxY,
 * and draws a child thumb quad whose screen position follows that scroll. The scroll fraction
 * lives in elemFloat, where 1 means the container sits at minY. updateSlider moves the container
 * from a fraction, and Update reads the container's position back into elemFloat each frame before
 * placing the thumb. Pointer drags, the mouse wheel over the container and controller axes all end
 * in updateSlider; drag and axis input then notify every handler collected in init, which must run
 * first because it builds the thumb and measures it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("SimpleGUI/SimpleScrollbar")]
public class SimpleScrollbar : SimpleQuad
{
    #region Members
    /// <summary>
    /// Container this bar moves; while it is null, updateSlider and Update do nothing.
    /// </summary>
    public SimpleGUIContainer targetContainer;
	
	protected float screenSizeSlider;
	/// <summary>
	/// Half the thumb's screen-rect height, measured once in init; it insets both track ends so the
	/// thumb centre stays inside the bar.
	/// </summary>
	protected float sliderHalfScreenSize;
	
	protected SimpleQuad btnSlider;
	protected Transform tButton;
	
	// Might configure slider via prefab with quad
	public GameObject objHandler;
	
	// This will work for high-frequency round analog controllers
	public InputHandler.ControllerInput controlAxis = InputHandler.ControllerInput.NONE;
	public InputHandler.ControllerInput controlAxis2 = InputHandler.ControllerInput.NONE;
	/// <summary>
	/// Set on press and cleared on release, show or hide; while set, isInBounds accepts any
	/// position, so a drag continues after the pointer leaves the bar.
	/// </summary>
	protected bool isGrabbed = false;
	float scratchAxisValue;
	
	public Material matSliderButton;
	public Vector2 sliderSize;
	
	/// <summary>
	/// Handlers from objHandler followed by those on this object; each gets onEvent after drag,
	/// release or axis input, and onShowElement on show.
	/// </summary>
	protected List<SimpleEventHandler> btnHandlers = new List<SimpleEventHandler>();
	#endregion
    
    #region Unity Function
    public override void init()
	{
		if (initialized == true)
		{
			return;
		}
		// Start at fraction 1, which updateSlider maps to the container's minY.
		elemFloat = 1.0f;
		base.init();
		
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
			print("Warning no button handlers for scrollbar : " + gameObject.name); // EXPLODE GRACEFULLY!
		}
		
		SimpleGUI.instance.addElement(this, true);
		
		// Make container childf afterwards because updateMesh requires a valid UV value
		GameObject objSlider = new GameObject("ScrollbarButton");
		tButton = objSlider.transform;
		// The thumb is a plain SimpleQuad configured before its init, because SimpleQuad.init
		// reads size, sizeIsScreenRel and the UV settings when it builds the mesh.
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
		// The thumb copies the bar's screen-relative flag, so SimpleQuad.init converts sliderSize
		// the same way it converts the bar's size.
		btnSlider.sizeIsScreenRel = sizeIsScreenRel;
		btnSlider.size = sliderSize;
		btnSlider.uvLL = Vector3.zero;
		btnSlider.uvSize = Vector2.one;
		btnSlider.isEnabled = isEnabled;
		tButton.parent = myTransform;
		btnSlider.init();
		// The thumb's render queue is one above the bar's, so it is drawn after the bar.
		btnSlider.getMeshRenderer().material.renderQueue = (renderer.material.renderQueue+1);
		
		tButton.parent = myTransform;
		tButton.localPosition = Vector3.zero;
		// Half the thumb's screen height limits how far its centre may travel toward either end of
		// the bar.
		sliderHalfScreenSize = btnSlider.r.getHeight() * 0.5f;
		updateSlider(elemFloat);
	}
	
	/// <summary>
	/// Unlike SimpleQuad's version, no label is merged into r, so hits only count on the bar
	/// itself.
	/// </summary>
	public override void calcScreenRect()
	{
		screenLL = myCam.WorldToScreenPoint(myTransform.TransformPoint(myVertices[0]));
		screenUR = myCam.WorldToScreenPoint(myTransform.TransformPoint(myVertices[2]));
		r.Set(screenLL.x, screenLL.y, screenUR.x - screenLL.x, screenUR.y - screenLL.y);
		
	}
	
	public override void onShow()
	{
		// Showing always scrolls back to fraction 1, with the container at minY, and drops any
		// grab left over from before hiding.
		isGrabbed = false;
		meshRenderer.enabled = true;
		btnSlider.getMeshRenderer().enabled = true;
		calcScreenRect();
		elemFloat = 1.0f;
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
	}
    #endregion
    
    #region Thumb Slider
    /// <summary>
    /// Maps t to a container y by lerping from minY at t = 1 to maxY at t = 0. For example, minY 0,
    /// maxY 10 and t 0.25 give y 7.5, and both position and destPos are set. t is not clamped here.
    /// Ranges of 0.1 units or less are left alone.
    /// </summary>
    public void updateSlider(float t)
	{
		if (targetContainer != null) {
			Vector3 newPosition = targetContainer.transform.position;
			
			if (Mathf.Abs(targetContainer.minY - targetContainer.maxY) > 0.1f)
			{
				newPosition.y = Mathf.Lerp(targetContainer.minY, targetContainer.maxY, 1.0f - t);
				targetContainer.transform.position = newPosition;
				targetContainer.destPos = newPosition;
			}
		}
	}
	
	/// <summary>
	/// Runs each frame while the container is enabled. It reads the fraction back from the
	/// container's y, clamps it to 0..1, and places the thumb there. For example, minY 0, maxY 10
	/// and y 2.5 give 0.25, inverted to 0.75.
	/// </summary>
	void Update()
	{
		if (targetContainer == null || targetContainer.isEnabled == false)
		{
			return;
		}
		if (targetContainer != null)
		{
			if (SimpleGUI.instance.isMouseOver(targetContainer)){
				float mouseScroll = Input.GetAxis("Mouse ScrollWheel");
				if (mouseScroll != 0){
					// A positive wheel value raises the fraction, moving the container toward
					// minY.
					updateSlider(elemFloat + mouseScroll);
				}
			}
			
			elemFloat  = (  targetContainer.transform.position.y - targetContainer.minY )/( targetContainer.maxY - targetContainer.minY);
			elemFloat = 1.0f - elemFloat;
			elemFloat = Mathf.Clamp(elemFloat, 0, 1);
			
			Vector2 sliderPos = getCurrentScreenPos();
			// Fraction 0 puts the thumb centre at the bottom track end, and 1 puts it at the top.
			float scrollY = Mathf.Lerp(screenLL.y + sliderHalfScreenSize, screenUR.y - sliderHalfScreenSize, elemFloat);
			
			// The thumb is moved only when the target point lies inside the screen.
			if ( sliderPos.x > 0 && sliderPos.x <= Screen.width && 
				scrollY > 0 && scrollY < Screen.height)
			{
				btnSlider.setPositionScreenAbsolute( new Vector2( sliderPos.x, scrollY ));
			}
		}
	}
	
	// Updates a Scrollbar based on an input values screen absolute position
	public void updateFromScreenPos(Vector2 screenPos)
	{
		// Clamps the pointer y to the thumb's travel and turns it into a fraction. For example, a
		// bottom end of 100, a top end of 300 and a pointer y of 250 give t = 0.75. If the bar is
		// no taller than the thumb, the divisor is zero or negative.
		Vector2 newPos = screenPos;
		float currentBottom = screenLL.y + sliderHalfScreenSize;
		float currentTop = screenUR.y - sliderHalfScreenSize;
		if ( newPos.y < currentBottom )
		{
			newPos.y = currentBottom;
		}
		if ( newPos.y > currentTop )
		{
			newPos.y = currentTop;
		}		
		// based on newPos determine slider update amount
		float t = (newPos.y - currentBottom)/(currentTop-currentBottom);
		updateSlider(t);
	}
	#endregion
    
    #region Input Functions
    public override bool processActivated(Vector2 pos, int fingerId)
	{
		// A press only grabs; the first movement comes from processActiveContinued or
		// processReleased.
		isGrabbed = true;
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
		// The release applies the final position and notifies handlers before the grab ends.
		updateFromScreenPos( pos );
		foreach(SimpleEventHandler ev in btnHandlers) {
			ev.onEvent(this);
		}
		isGrabbed = false;
		return true;
	}
	
	public override bool isInBounds(Vector2 pos, int fingerId)
	{
		if ( isGrabbed )
			return true;
		if (r.Contains(pos))
			return true;
		return false;
	}
	
	public override void processController () {
		if ( controlAxis != InputHandler.ControllerInput.NONE )
		{
			// controlAxis2 is tried only when controlAxis is set and produced no change.
			if ( ! processControllerAxis( controlAxis ) && controlAxis2 != InputHandler.ControllerInput.NONE )
			{
				processControllerAxis( controlAxis2 );
			}
		}
	}
	
	// Process Change in scroll container based on controller or joytick input
	protected virtual bool processControllerAxis ( InputHandler.ControllerInput axis )
	{
		// Acts only while the container is selected and the axis is non-zero. The step is the axis
		// value times real frame time, so a full-scale axis moves the fraction by about one per
		// second.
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
    #endregion
}
