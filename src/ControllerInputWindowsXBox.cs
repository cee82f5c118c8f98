/*
 * Maps each InputHandler.ControllerInput name to the Unity input name that the base class reads
 * for this controller type. initializeInput fills a static table once, and initialize copies the
 * entry for its name into inputName. initializeInput must therefore run before any initialize
 * call, or the lookup throws KeyNotFoundException. No input here sets invert or
 * remapNegativeToPositiveRange, so every axis is passed through unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class ControllerInputWindowsXBox : ControllerInputInfo
{
	public ControllerInputWindowsXBox() : base()
	{
		
	}
	
	protected static bool initialized = false;
	
	/// <summary>
	/// Belongs to this class only; the Android and Shield classes keep their own tables.
	/// </summary>
	protected static Dictionary<string, string> mapInput = new Dictionary<string, string>();
	
	public override void initialize(string name) 
	{
		// Only the name is set here; InputHandler.initControllerInput sets isAxis afterwards.
		inputName = mapInput[name];
	}
	
	public static void initializeInput()
	{
		// Repeat calls do nothing, so the table is written a single time.
		if (initialized) return;
		initialized = true;
		
		mapInput[InputHandler.ControllerInput.LStickX.ToString()] = "Horizontal";
		mapInput[InputHandler.ControllerInput.LStickY.ToString()] = "Vertical";
		mapInput[InputHandler.ControllerInput.RStickX.ToString()] = "Axis4";
		mapInput[InputHandler.ControllerInput.RStickY.ToString()] = "Axis5";
		mapInput[InputHandler.ControllerInput.DpadX.ToString()] = "Axis6";
		mapInput[InputHandler.ControllerInput.DpadY.ToString()] = "Axis7";
		mapInput[InputHandler.ControllerInput.LTrigger.ToString()] = "Axis9";
		mapInput[InputHandler.ControllerInput.RTrigger.ToString()] = "Axis10";
		mapInput[InputHandler.ControllerInput.LBumper.ToString()] = "Button4";
		mapInput[InputHandler.ControllerInput.RBumper.ToString()] = "Button5";
		mapInput[InputHandler.ControllerInput.BtnUp.ToString()] = "Button3";
		mapInput[InputHandler.ControllerInput.BtnDown.ToString()] = "Button0";
		mapInput[InputHandler.ControllerInput.BtnLeft.ToString()] = "Button2";
		mapInput[InputHandler.ControllerInput.BtnRight.ToString()] = "Button1";
		mapInput[InputHandler.ControllerInput.BtnBack.ToString()] = "Button6";
		mapInput[InputHandler.ControllerInput.BtnStart.ToString()] = "Button7";
		mapInput[InputHandler.ControllerInput.BtnLStick.ToString()] = "Button8";
		mapInput[InputHandler.ControllerInput.BtnRStick.ToString()] = "Button9";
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
