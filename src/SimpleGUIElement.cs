using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base of every SimpleGUI element. Positions are GUI-relative (0..1 of the screen, y down, (0,0)
/// top-left) and relative to the parent element: the nearest SimpleGUIElement up the transform
/// hierarchy. The element is placed in front of the GUI camera, nearer for higher guiLayer.
/// </summary>
public class SimpleGUIElement : MonoBehaviour
{
	/// <summary> The point of the element that sits at its position. </summary>
	public enum AnchorPoint
	{
		CENTER,
		UPPER_LEFT,
		UPPER_CENTER,
		UPPER_RIGHT,
		LEFT,
		RIGHT,
		LOWER_LEFT,
		LOWER_CENTER,
		LOWER_RIGHT
	}
	
	// Offset from the anchor point to the element's centre, in element sizes, per AnchorPoint.
	protected static float[] anchorOffsetX = { 0f, 0.5f, 0f, -0.5f, 0.5f, -0.5f, 0.5f, 0f, -0.5f };
	protected static float[] anchorOffsetY = { 0f, -0.5f, -0.5f, -0.5f, 0f, 0f, 0.5f, 0.5f, 0.5f };
	
	// Distance of layer 0 from the GUI camera, and the step per guiLayer toward it.
	public static float GUI_DEPTH = 10f;
	public static float LAYER_DEPTH = 0.1f;
	
	public AnchorPoint anchorPoint;
	public int guiLayer;
	public Vector2 relPos;
	public bool useAutoLayout = true;
	public int containerOrder;
	public bool isEnabled;
	
	public SimpleText textLabel;
	public GUIEffect effectShow;
	public GUIEffect effectHide;
	public GUIEffect effectActivated;
	public GUIEffect effectDeactivated;
	
	public int elemInt;
	public float elemFloat;
	public string elemData1;
	public string elemData2;
	protected object dataObject;
	
	public List<SimpleGUIElement> listChildren = new List<SimpleGUIElement>();
	public RectLL r = new RectLL();
	public Vector3 screenLL;
	public Vector3 screenUR;
	
	public bool initialized;
	public Transform myTransform;
	protected Camera myCam;
	
	// Running animations stop when this changes (stopAnimation).
	protected int animId;
	
	#region Init / Show / Hide
	public virtual void init()
	{
		initialized = true;
		myTransform = transform;
		myCam = SimpleGUI.instance.getCamera();
	}
	
	public void show()
	{
		show(false);
	}
	
	public void hide()
	{
		hide(false);
	}
	
	/// <summary> Shows the label, the children and the element itself, then runs effectShow. </summary>
	public virtual void show(bool immediate)
	{
		isEnabled = true;
		if (textLabel != null)
		{
			textLabel.show(immediate);
		}
		foreach (SimpleGUIElement el in listChildren)
		{
			if (el != textLabel) el.show(immediate);
		}
		onShow();
		if (effectShow != null)
		{
			effectShow.execute(this);
		}
	}
	
	/// <summary> With effectHide and not immediate, the effect does the hiding instead. </summary>
	public virtual void hide(bool immediate)
	{
		isEnabled = false;
		if (effectHide != null && !immediate)
		{
			effectHide.execute(this);
			return;
		}
		if (textLabel != null)
		{
			textLabel.hide(immediate);
		}
		foreach (SimpleGUIElement el in listChildren)
		{
			if (el != textLabel) el.hide(immediate);
		}
		onHide();
	}
	
	/// <summary> Makes the element visible (renderers). </summary>
	public virtual void onShow()
	{
	}
	
	/// <summary> Makes the element invisible (renderers). </summary>
	public virtual void onHide()
	{
	}
	
	public virtual void layout()
	{
		updatePosition();
	}
	#endregion
	
	#region Label / Data
	public virtual SimpleText getTextElement()
	{
		return textLabel;
	}
	
	public virtual bool hasText()
	{
		return getTextElement() != null;
	}
	
	/// <summary> Sets the text of the element's label (of the element itself for a SimpleText); nothing without one. </summary>
	public void setLabelText(string s)
	{
		SimpleText t = getTextElement();
		if (t != null)
		{
			t.setText(s);
		}
	}
	
	/// <summary> Quads fit their width to the label (SimpleQuad); other elements keep their size. </summary>
	public virtual void scaleToLabelSize()
	{
	}
	
	public virtual void setClipRect(Vector4 clipRect)
	{
	}
	
	public object getDataObject()
	{
		return dataObject;
	}
	
	public void setDataObject(object o)
	{
		dataObject = o;
	}
	
	/// <summary> Layout order in a container. </summary>
	public static int Compare(SimpleGUIElement a, SimpleGUIElement b)
	{
		return a.containerOrder.CompareTo(b.containerOrder);
	}
	#endregion
	
	#region Hierarchy
	/// <summary> The nearest element up the transform hierarchy (a container if its object has one). </summary>
	public SimpleGUIElement getParent()
	{
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			SimpleGUIElement el = t.GetComponent<SimpleGUIContainer>();
			if (el == null) el = t.GetComponent<SimpleGUIElement>();
			if (el != null) return el;
		}
		return null;
	}
	
	public void addChildElement(SimpleGUIElement el)
	{
		if (!listChildren.Contains(el))
		{
			listChildren.Add(el);
		}
		el.transform.parent = transform;
	}
	
	/// <summary> Moves the element under newParent; the old parent's child list is left to the caller. </summary>
	public void clearParent(Transform newParent)
	{
		transform.parent = newParent;
	}
	
	public virtual bool isContainer()
	{
		return false;
	}
	
	/// <summary> True when this element is the current selection of the container it is in. </summary>
	public bool isContainerSelection()
	{
		SimpleGUIElement p = getParent();
		return p != null && p.isContainer() && ((SimpleGUIContainer)p).getSelection() == this;
	}
	
	public Transform getTransform()
	{
		return transform;
	}
	#endregion
	
	#region Positions
	/// <summary> GUI-relative position (y down) to screen pixels (y up). </summary>
	public Vector2 guiToScreen(Vector2 rel)
	{
		return new Vector2(rel.x * Screen.width, (1f - rel.y) * Screen.height);
	}
	
	/// <summary> Screen fraction to pixels. </summary>
	public Vector2 relToScreen(Vector2 rel)
	{
		return new Vector2(rel.x * Screen.width, rel.y * Screen.height);
	}
	
	/// <summary> Pixels to screen fraction. </summary>
	public Vector2 screenToRel(Vector2 px)
	{
		return new Vector2(px.x / Screen.width, px.y / Screen.height);
	}
	
	/// <summary> A size in pixels to world units of the GUI camera. </summary>
	public Vector2 screenSizeToWorldSize(Vector2 px)
	{
		return px * (SimpleGUI.ORTHO_SIZE * 2f / Screen.height);
	}
	
	/// <summary> relPos plus the positions of all parent elements: the GUI-relative position on screen. </summary>
	public Vector2 getInheritedPos()
	{
		SimpleGUIElement p = getParent();
		if (p == null)
		{
			return relPos;
		}
		return relPos + p.getInheritedPos();
	}
	
	/// <summary> Places the transform so that the anchor point is at the element's position, then updates r. </summary>
	public void updatePosition()
	{
		Vector2 px = guiToScreen(getInheritedPos());
		Vector3 pos = myCam.ScreenToWorldPoint(new Vector3(px.x, px.y, GUI_DEPTH - guiLayer * LAYER_DEPTH));
		Vector2 size = Vector2.zero;	// a container is not shifted by its own size
		if (!(this is SimpleGUIContainer)) size = getWorldSize();
		pos.x += anchorOffsetX[(int)anchorPoint] * size.x;
		pos.y += anchorOffsetY[(int)anchorPoint] * size.y;
		myTransform.position = pos - getWorldOffsetCenter();
		calcScreenRect();
	}
	
	public void setPositionGuiRelative(Vector2 rel)
	{
		relPos = rel;
		updatePosition();
	}
	
	/// <summary> Puts the element's anchor point at the screen position px. </summary>
	public void setPositionScreenAbsolute(Vector2 px)
	{
		Vector2 gui = new Vector2(px.x / Screen.width, 1f - px.y / Screen.height);
		SimpleGUIElement p = getParent();
		if (p == null) relPos = gui;
		else relPos = gui - p.getInheritedPos();
		updatePosition();
	}
	
	/// <summary> Screen position of the element's transform. </summary>
	public Vector2 getCurrentScreenPos()
	{
		return myCam.WorldToScreenPoint(myTransform.position);
	}
	
	public void positionLabel()
	{
		if (textLabel != null)
		{
			textLabel.updatePosition();
		}
	}
	
	/// <summary> Fills r (and screenLL / screenUR) from the world bounds. </summary>
	public virtual void calcScreenRect()
	{
		Bounds b = getWorldBounds();
		screenLL = myCam.WorldToScreenPoint(b.min);
		screenUR = myCam.WorldToScreenPoint(b.max);
		r.Set(screenLL.x, screenLL.y, screenUR.x - screenLL.x, screenUR.y - screenLL.y);
	}
	
	public virtual Vector2 getWorldSize()
	{
		return screenSizeToWorldSize(r.getSize());
	}
	
	public virtual Bounds getWorldBounds()
	{
		return new Bounds(transform.position + getWorldOffsetCenter(), getWorldSize());
	}
	
	/// <summary> Offset from the transform to the element's centre. </summary>
	public virtual Vector3 getWorldOffsetCenter()
	{
		return Vector3.zero;
	}
	#endregion
	
	#region Animation
	/// <summary> Stops the running position, scale, rotation and colour animations. </summary>
	public void stopAnimation()
	{
		animId++;
	}
	
	/// <summary>
	/// After delay, applies op from..to with t going 0..1 over duration (real time) and stops early when
	/// the animation id changes.
	/// </summary>
	protected IEnumerator tween(int id, float delay, float duration, TweenOp op, Vector4 from, Vector4 to)
	{
		while (delay > 0f)
		{
			yield return null;
			if (id != animId) yield break;
			delay -= SimpleGUI.instance.timeDeltaReal;
		}
		float time = 0f;
		while (true)
		{
			float t = 1f;
			if (duration > 0f) t = Mathf.Clamp(time / duration, 0f, 1f);
			applyTween(op, from, to, t);
			if (t >= 1f) yield break;
			yield return null;
			if (id != animId) yield break;
			time += SimpleGUI.instance.timeDeltaReal;
		}
	}
	
	// what a tween sets (COLOR: SimpleGUIMesh)
	protected enum TweenOp { WAIT, POSITION, LOCAL_POSITION, SCALE, COLOR }
	
	protected virtual void applyTween(TweenOp op, Vector4 from, Vector4 to, float t)
	{
		if (op == TweenOp.POSITION) setPositionGuiRelative(Vector2.Lerp((Vector3)from, (Vector3)to, t));
		else if (op == TweenOp.LOCAL_POSITION) myTransform.localPosition = Vector3.Lerp(from, to, t);
		else if (op == TweenOp.SCALE) myTransform.localScale = Vector3.Lerp(from, to, t);
	}
	
	/// <summary> Moves through anim.positions, each reached in the matching anim.animTimes. </summary>
	public void animateToPositionGuiRelative(SimpleGUIElementAnimator anim)
	{
		StartCoroutine(animatePositions(animId, anim));
	}
	
	protected IEnumerator animatePositions(int id, SimpleGUIElementAnimator anim)
	{
		for (int i = 0; i < anim.positions.Length && id == animId; i++)
		{
			Vector2 from = relPos;
			Vector2 to = anim.positions[i];
			float delay = 0f;
			if (i == 0) delay = anim.startDelay;
			IEnumerator step = tween(id, delay, anim.animTimes[i], TweenOp.POSITION, from, to);
			while (step.MoveNext()) yield return step.Current;
		}
	}
	
	public void animateLocalPos(TransformAnimator.TransformOp op, Vector3 from, Vector3 to, float delay, float duration)
	{
		if (op == TransformAnimator.TransformOp.Animate)
		{
			StartCoroutine(tween(animId, delay, duration, TweenOp.LOCAL_POSITION, from, to));
		}
	}
	
	public void animateScale(TransformAnimator.TransformOp op, Vector3 from, Vector3 to, float delay, float duration)
	{
		if (op == TransformAnimator.TransformOp.Animate)
		{
			StartCoroutine(tween(animId, delay, duration, TweenOp.SCALE, from, to));
		}
	}
	
	/// <summary>
	/// Spins about the local axis at speed degrees per second for count turns (-1: until stopped);
	/// with resetRotation the start rotation is restored after the last turn.
	/// </summary>
	public void animateRotation(Vector3 axis, float speed, float delay, int count, bool resetRotation)
	{
		StartCoroutine(spin(animId, axis, speed, delay, count, resetRotation));
	}
	
	protected IEnumerator spin(int id, Vector3 axis, float speed, float delay, int count, bool resetRotation)
	{
		Quaternion start = myTransform.localRotation;
		float total = 0f;
		IEnumerator wait = tween(id, delay, 0f, TweenOp.WAIT, Vector4.zero, Vector4.zero);
		while (wait.MoveNext()) yield return wait.Current;
		while (id == animId && (count < 0 || total < count * 360f))
		{
			float step = Mathf.Abs(speed) * SimpleGUI.instance.timeDeltaReal;
			if (speed < 0f) myTransform.Rotate(axis, -step);
			else myTransform.Rotate(axis, step);
			total += step;
			yield return null;
		}
		if (resetRotation && id == animId)
		{
			myTransform.localRotation = start;
		}
	}
	
	/// <summary> Colour keyframe animation; meshes (SimpleGUIMesh) and texts (SimpleText) have one. </summary>
	public virtual void animateColors(SimpleGUIElementAnimator anim)
	{
	}
	#endregion
	
	#region Input (called by SimpleGUI; true = handled)
	public virtual bool processActivated(Vector2 pos, int fingerId)
	{
		return false;
	}
	
	public virtual bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		return false;
	}
	
	public virtual bool processDeactivated(Vector2 pos, int fingerId)
	{
		return false;
	}
	
	public virtual bool processReleased(Vector2 pos, int fingerId)
	{
		return false;
	}
	
	public virtual bool processSingleTap(Vector2 pos, int fingerId)
	{
		return false;
	}
	
	public virtual bool processDoubleTap(Vector2 pos, int fingerId)
	{
		return false;
	}
	
	public virtual bool processSwipe(Vector2 posStart, Vector2 posEnd)
	{
		return false;
	}
	
	public virtual void processController()
	{
	}
	
	public virtual void processMouseAndKey()
	{
	}
	
	public virtual void onMouseEnter()
	{
	}
	
	public virtual void onMouseHover()
	{
	}
	
	public virtual void onMouseLeave()
	{
	}
	
	public virtual bool isInBounds(Vector2 pos, int fingerId)
	{
		calcScreenRect();
		return r.Contains(pos);
	}
	#endregion
}
