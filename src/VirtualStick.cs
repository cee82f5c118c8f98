using UnityEngine;

/// <summary>
/// On-screen movement stick. stickDir (x strafe, y forward, each -1..1) is recomputed every frame
/// from the touch dragged inside the stick area (offset from the press point over radius pixels)
/// or, without a touch, from the direction keys.
/// </summary>
public class VirtualStick : SimpleGUIElement
{
	public KeyCode keyForward = KeyCode.W;
	public KeyCode keyBackward = KeyCode.S;
	public KeyCode keyLeft = KeyCode.A;
	public KeyCode keyRight = KeyCode.D;
	
	public Vector2 relSize = new Vector2(0.35f, 0.5f);	// touch area from relPos, screen fractions
	public float radius = 80f;	// drag in pixels for full deflection
	public Vector2 stickDir;
	
	protected int activeFinger = -1;
	protected Vector2 posStart;
	protected Vector2 posCurrent;
	
	public override void init()
	{
		if (initialized == true) return;
		base.init();
		SimpleGUI.instance.addElement(this, true);
	}
	
	void Update()
	{
		if (activeFinger >= 0)
		{
			stickDir = (posCurrent - posStart) / radius;
		}
		else
		{
			stickDir = Vector2.zero;
			if (Input.GetKey(keyForward)) stickDir.y += 1f;
			if (Input.GetKey(keyBackward)) stickDir.y -= 1f;
			if (Input.GetKey(keyRight)) stickDir.x += 1f;
			if (Input.GetKey(keyLeft)) stickDir.x -= 1f;
		}
		if (stickDir.sqrMagnitude > 1f) stickDir.Normalize();
	}
	
	public override void calcScreenRect()
	{
		// relPos is the upper-left corner (GUI-relative, y down).
		Vector2 xy = guiToScreen(relPos);
		Vector2 wh = relToScreen(relSize);
		r.Set(xy.x, xy.y - wh.y, wh.x, wh.y);
	}
	
	public override bool isInBounds(Vector2 pos, int fingerId)
	{
		// The finger holding the stick keeps it when dragged outside the area.
		if (fingerId == activeFinger) return true;
		calcScreenRect();
		return r.Contains(pos);
	}
	
	public override bool processActivated(Vector2 pos, int fingerId)
	{
		if (activeFinger < 0)
		{
			activeFinger = fingerId;
			posStart = pos;
			posCurrent = pos;
		}
		return true;
	}
	
	public override bool processActiveContinued(Vector2 pos, Vector2 delta, int fingerId)
	{
		if (fingerId == activeFinger) posCurrent = pos;
		return true;
	}
	
	public override bool processDeactivated(Vector2 pos, int fingerId)
	{
		return processReleased(pos, fingerId);
	}
	
	public override bool processReleased(Vector2 pos, int fingerId)
	{
		if (fingerId == activeFinger) activeFinger = -1;
		return true;
	}
	
	public override void onHide()
	{
		activeFinger = -1;
	}
}
