using UnityEngine;

public class ControllerInputInfo
{
	//The minimum interval before events are fired when axis are held in discrete mode
	public static float AXIS_DISCRETE_INTERVAL = .5f;
	
	public string inputName;
	
	public bool isAxis;
	//is inverted?
	public bool invert;
	
	public bool isConsumed = false;
	
	
	//Hack - some devices treat triggers (axis) with range -1 to 1, while others
	//will treat it as a trigger (positve only) in range 0 to 1.
	//In order to handle both devices in the same way, this flag remaps the positive and negative range
	//into 0 to 1
	public bool remapNegativeToPositiveRange = false;
	
	
	//HACK - for cached values used by "DescreteWithInterval" method
	public float timeNextDiscrete = 0.0f;
	protected float lastValue = 0.0f;
	
	protected float scratchValue = 0;
	
	public virtual void initialize(string name)
	{
		inputName = name;
	}
	
	public void resetConsume()
	{
		isConsumed = false;	
	}
	
	protected float mapAxisRange(float f)
	{
		if (remapNegativeToPositiveRange)
		{
			if (invert)
			{
				return -0.5f*(f+1);
			}
			else
			{
				return 0.5f*(f+1);	
			}
		}
		else
		{
            if (invert)
            {
                return -1.0f * f;
            }
            
            return f;
		}
	}
	
	public virtual float getAxis()
	{
		return mapAxisRange(Input.GetAxis(inputName));
	}
	
	public virtual int getAxisDiscrete()
	{
		lastValue = mapAxisRange(Input.GetAxis(inputName));
		
		// Example: 0.49 gives 0, 0.5 gives 1, -0.7 gives -1.
		if (Mathf.Abs(lastValue) < 0.5f) return 0; else
		if ( lastValue >= 0.5f ) return 1; else
		return -1;
	}
	
	public virtual int getAxisDiscreteWithInterval()
	{
		lastValue = mapAxisRange(Input.GetAxis(inputName));

		// Returning to the dead zone resets the timer, so the next push fires at once.
		if (Mathf.Abs(lastValue) < 0.5f)
		{
			timeNextDiscrete = 0;
			return 0;
		}
		else
		{
			// While held, the first event fires immediately and repeats every
			// AXIS_DISCRETE_INTERVAL seconds; frames in between return 0.
			if (Time.realtimeSinceStartup > timeNextDiscrete)
			{
				timeNextDiscrete = Time.realtimeSinceStartup + AXIS_DISCRETE_INTERVAL;
				
				if ( lastValue >= 0.5f ) return 1; else
				return -1;
			}
			else
			{
				return 0;	
			}
		}
	}
	
	public virtual bool getButtonDown()
	{
		return Input.GetButtonDown(inputName);
	}

	public virtual bool getButtonDownConsume()
	{
		// Only the first caller in a frame sees the press; InputHandler.onUpdate resets isConsumed
		// each frame in controller mode.
		if (isConsumed)
		{
			return false;	
		}
		else
		{
			if (Input.GetButtonDown(inputName))
			{
				isConsumed = true;
				return true;	
			}
			return false;
		}
	}
	
	public virtual bool getButtonUp()
	{
		return Input.GetButtonUp(inputName);
	}
	
	public virtual bool getButton()
	{
		return Input.GetButton(inputName);
	}
}
