/*
 * Maps each InputHandler.ControllerInput name to the Unity input name that the base class reads,
 * and marks the inputs that need their range or sign changed. initializeInput fills a static table
 * shared by every instance, and does so once. initialize then looks a name up in that table, so
 * initializeInput must run first or the lookup throws KeyNotFoundException. The two triggers set
 * remapNegativeToPositiveRange and DpadY sets invert; mapAxisRange in the base class applies both
 * flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class ControllerInputAndroidXBox : ControllerInputInfo
{
	public ControllerInputAndroidXBox() : base()
	{
		
	}
	
	protected static bool initialized = false;
	
	/// <summary>
	/// Keyed by the enum's ToString text. This table belongs to this class alone and is separate
	/// from the same-named tables in the other controller classes.
	/// </summary>
	protected static Dictionary<string, string> mapInput = new Dictionary<string, string>();
	
	public override void initialize(string name) 
	{
		inputName = mapInput[name];
		
		// With the remap set, mapAxisRange turns a raw trigger value f into 0.5*(f+1): -1 gives 0,
		// 0 gives 0.5 and 1 gives 1.
		if (name == InputHandler.ControllerInput.LTrigger.ToString())
		{
			remapNegativeToPositiveRange = true;
		}
		else if (name == InputHandler.ControllerInput.RTrigger.ToString())
		{
			remapNegativeToPositiveRange = true;	
		}
		
		if (name == InputHandler.ControllerInput.DpadY.ToString())
		{
			invert = true;	
		}
	}
	
	public static void initializeInput()
	{
		// The guard makes repeat calls do nothing, so the table is filled only once.
		if (initialized) return;
		initialized = true;
		
		mapInput[InputHandler.ControllerInput.LStickX.ToString()] = "Horizontal";
		mapInput[InputHandler.ControllerInput.LStickY.ToString()] = "Vertical";
		mapInput[InputHandler.ControllerInput.RStickX.ToString()] = "Axis4";
		mapInput[InputHandler.ControllerInput.RStickY.ToString()] = "Axis5";
		mapInput[InputHandler.ControllerInput.DpadX.ToString()] = "Axis7";
		mapInput[InputHandler.ControllerInput.DpadY.ToString()] = "Axis8";
		mapInput[InputHandler.ControllerInput.LTrigger.ToString()] = "Axis3";
		mapInput[InputHandler.ControllerInput.RTrigger.ToString()] = "Axis6";
		mapInput[InputHandler.ControllerInput.LBumper.ToString()] = "Button6";
		mapInput[InputHandler.ControllerInput.RBumper.ToString()] = "Button7";
		mapInput[InputHandler.ControllerInput.BtnUp.ToString()] = "Button4";
		mapInput[InputHandler.ControllerInput.BtnDown.ToString()] = "Button0";
		mapInput[InputHandler.ControllerInput.BtnLeft.ToString()] = "Button3";
		mapInput[InputHandler.ControllerInput.BtnRight.ToString()] = "Button1";
		mapInput[InputHandler.ControllerInput.BtnBack.ToString()] = "Button10";
		mapInput[InputHandler.ControllerInput.BtnStart.ToString()] = "Button11";
		mapInput[InputHandler.ControllerInput.BtnLStick.ToString()] = "Button13";
		mapInput[InputHandler.ControllerInput.BtnRStick.ToString()] = "Button14";
		mapInput[InputHandler.ControllerInput.BtnOther1.ToString()] = "Unknown";
		mapInput[InputHandler.ControllerInput.BtnOther2.ToString()] = "Unknown";
		mapInput[InputHandler.ControllerInput.BtnOther3.ToString()] = "Unknown";
		mapInput[InputHandler.ControllerInput.BtnOther4.ToString()] = "Unknown";
		mapInput[InputHandler.ControllerInput.BtnOther5.ToString()] = "Unknown";
		mapInput[InputHandler.ControllerInput.BtnOther6.ToString()] = "Unknown";
		mapInput[InputHandler.ControllerInput.BtnOther7.ToString()] = "Unknown";
		mapInput[InputHandler.ControllerInput.BtnOther8.ToString()] = "Unknown";
		mapInput[InputHandler.ControllerInput.Touchpanel.ToString()] = "Unknown";
	}
}
