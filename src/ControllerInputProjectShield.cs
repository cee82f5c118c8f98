/*
 * Maps each InputHandler.ControllerInput name to the Unity input name that the base class reads
 * for this controller type. initializeInput fills a static table once, and initialize looks the
 * requested name up there, so initialize throws KeyNotFoundException if initializeInput has not
 * run. Unlike the Android Xbox mapping, the triggers keep their raw range here, and DpadY is the
 * only input given a flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class ControllerInputProjectShield : ControllerInputInfo
{
	public ControllerInputProjectShield() : base()
	{
		
	}
	
	protected static bool initialized = false;
	
	/// <summary>
	/// Shared by all instances of this class and separate from the other controller classes' tables
	/// of the same name.
	/// </summary>
	protected static Dictionary<string, string> mapInput = new Dictionary<string, string>();
	
	public override void initialize(string name) 
	{
		inputName = mapInput[name];
		
		// invert makes mapAxisRange return -f, so a raw 1 is reported as -1.
		if (name == InputHandler.ControllerInput.DpadY.ToString())
		{
			invert = true;	
		}
	}
	
	public static void initializeInput()
	{
		// Later calls return at once, so the table is written a single time however many callers
		// there are.
		if (initialized) return;
		initialized = true;
		
		mapInput[InputHandler.ControllerInput.LStickX.ToString()] = "Horizontal";
		mapInput[InputHandler.ControllerInput.LStickY.ToString()] = "Vertical";
		mapInput[InputHandler.ControllerInput.RStickX.ToString()] = "Axis3";
		mapInput[InputHandler.ControllerInput.RStickY.ToString()] = "Axis4";
		mapInput[InputHandler.ControllerInput.DpadX.ToString()] = "Axis5";
		mapInput[InputHandler.ControllerInput.DpadY.ToString()] = "Axis6";
		mapInput[InputHandler.ControllerInput.LTrigger.ToString()] = "Axis7";
		mapInput[InputHandler.ControllerInput.RTrigger.ToString()] = "Axis8";
		mapInput[InputHandler.ControllerInput.LBumper.ToString()] = "Button6";
		mapInput[InputHandler.ControllerInput.RBumper.ToString()] = "Button7";
		mapInput[InputHandler.ControllerInput.BtnUp.ToString()] = "Button4";
		mapInput[InputHandler.ControllerInput.BtnDown.ToString()] = "Button0";
		mapInput[InputHandler.ControllerInput.BtnLeft.ToString()] = "Button3";
		mapInput[InputHandler.ControllerInput.BtnRight.ToString()] = "Button1";
		// BtnBack gets no numbered button here; it is given the same name as the BtnOther entries.
		mapInput[InputHandler.ControllerInput.BtnBack.ToString()] = "Unknown";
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
