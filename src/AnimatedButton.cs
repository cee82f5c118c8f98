using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A push button that also passes its touch phases to AnimatedButtonHandlers (on objHandler and
/// on its own object). While pressed, power rises from 0 to 1 over POWER_TIME real seconds and the
/// button sinks below its rest position by up to PRESS_OFFSET; power is -1 when not pressed.
/// </summary>
[AddComponentMenu("SimpleGUI/AnimatedButton")]
public class AnimatedButton : SimplePushButton
{
	public static float POWER_TIME = 0.5f;
	public static float PRESS_OFFSET = 0.01f;
	
	public float power = -1f;
	
	protected Vector2 posRest;
	protected List<AnimatedButtonHandler> animHandlers = new List<AnimatedButtonHandler>();
	
	public override void init()
	{
		if (initialized == true)
		{
			return;
		}
		base.init();
		posRest = relPos;
		if (objHandler != null)
		{
			animHandlers.AddRange(objHandler.GetComponents<AnimatedButtonHandler>());
		}
		animHandlers.AddRange(gameObject.GetComponents<AnimatedButtonHandler>());
	}
	
	/// <summary> Moves the button and makes the position its rest position. </summary>
	public void setNewGuiPos(Vector2 pos)
	{
		posRest = pos;
		setPositionGuiRelative(pos);
	}
	
	protected void setPower(float p)
	{
		power = p;
		setPositionGuiRelative(posRest + new Vector2(0f, PRESS_OFFSET * Mathf.Max(p, 0f)));
	}
	
	public override bool processActivated(Vector2 pos, int fingerId)
	{
		setPower(0f);
		base.processActivated(pos, fingerId);
		foreach (AnimatedButtonHandler h in animHandlers)
		{
			h.processButtonActivated(this, pos, fingerId);
		}
		return true;
	}
	
	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		setPower(Mathf.Min(1f, power + SimpleGUI.instance.timeDeltaReal / POWER_TIME));
		foreach (AnimatedButtonHandler h in animHandlers)
		{
			h.processButtonActiveContinued(this, pos, posDelta, fingerId);
		}
		return true;
	}
	
	public override bool processDeactivated(Vector2 pos, int fingerId)
	{
		setPower(-1f);
		base.processDeactivated(pos, fingerId);
		foreach (AnimatedButtonHandler h in animHandlers)
		{
			h.processButtonDeactivated(this, pos, fingerId);
		}
		return true;
	}
	
	public override bool processReleased(Vector2 pos, int fingerId)
	{
		setPower(-1f);
		base.processReleased(pos, fingerId);
		foreach (AnimatedButtonHandler h in animHandlers)
		{
			h.processButtonReleased(this, pos, fingerId);
		}
		return true;
	}
}
