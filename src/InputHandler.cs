/*
 * Routes each frame's input to the GUI according to a global input mode. In touch mode every real
 * touch goes to each registered ProcessTouchHandler. Touch-simulate mode turns mouse buttons into
 * fake touches on fingers 1 and 2. Controller and mouse-and-key modes hand off to SimpleGUI. For
 * controller mode the constructor detects the pad type, fills that class's static name table and
 * builds one ControllerInputInfo per input. onUpdate is meant to run once per frame, and it first
 * clears the per-finger consumed flags that handlers set through consume.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputHandler {

	public enum InputControllerType
	{
		None, WindowsXBox, AndroidXBox, ProjectShield,
		MogaPocket, MogaPro, OUYA
	};
	
	public enum ControllerInput
	{
		NONE,
		
		LStickX,
		LStickY,
		
		RStickX,
		RStickY,
		
		DpadX,
		DpadY,
		
		LTrigger,
		RTrigger,
		
		LBumper,
		RBumper,
		
		BtnUp,
		BtnDown,
		BtnLeft,
		BtnRight,
		BtnBack,
		BtnStart,
		BtnLStick,
		BtnRStick,
		
		BtnOther1,
		BtnOther2,
		BtnOther3,
		BtnOther4,
		BtnOther5,
		BtnOther6,
		BtnOther7,
		BtnOther8,
		
		Touchpanel
	};
	
	public enum InputMode
	{
		MOUSE_AND_KEY,
		TOUCH,
		TOUCH_SIMULATE,
		CONTROLLER
	};
	
	public enum TouchButtonSpecial
	{
		None,
		Home,
		Back
	};
	
	/// <summary>
	/// Set by detectControllerType. It keeps its default of None unless controller mode was active
	/// when an instance was built.
	/// </summary>
	public static InputControllerType controllerType;
	/// <summary>
	/// Points at the most recently constructed handler.
	/// </summary>
	public static InputHandler instance;
	
	/// <summary>
	/// The constructor reads this, so it must hold CONTROLLER before construction for the
	/// controller map to be built.
	/// </summary>
	public static InputMode inputMode = InputMode.TOUCH;
	
	public static int MAX_TOUCHES = 32;
	
	/// <summary>
	/// Called in list order for every touch or simulated touch event.
	/// </summary>
	public List<ProcessTouchHandler> listTouchHandlers;
	
	/// <summary>
	/// Stays null unless controller mode was set at construction. onUpdate in controller mode
	/// iterates it, which throws NullReferenceException if it was never built.
	/// </summary>
	public Dictionary<ControllerInput, ControllerInputInfo> mapControllerInput;
	
		
	public InputHandler()
	{
		instance = this;
		listTouchHandlers = new List<ProcessTouchHandler>();

		if (inputMode == InputMode.CONTROLLER)
		{
			initControllerInput();
		}
	}
	
	//Set the "InputHandler.inputMode" statically to preconfigure for certain platforms
	public static void init()
	{
		// The editor check comes first, so a run in the editor gets mouse-and-key whatever the
		// target platform. Platforms not listed keep the current value, and none of these branches
		// selects CONTROLLER.
		if (Application.isEditor)
		{
			inputMode = InputMode.MOUSE_AND_KEY;
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			inputMode = InputMode.TOUCH;
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			inputMode = InputMode.TOUCH;
		}
		else if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			inputMode = InputMode.MOUSE_AND_KEY;
		}
		else if (Application.platform == RuntimePlatform.OSXPlayer)
		{
			inputMode = InputMode.MOUSE_AND_KEY;
		}
		else if (Application.platform == RuntimePlatform.LinuxPlayer)
		{
			inputMode = InputMode.MOUSE_AND_KEY;
		}
		
		MonoBehaviour.print("Input mode: " + inputMode.ToString());
		
		
	}
	
	protected void initControllerInput()
	{
		// The null check makes calls after the first build do nothing.
		if (mapControllerInput == null)
		{
			detectControllerType();
			mapControllerInput = new Dictionary<ControllerInput, ControllerInputInfo>();
			
			// Starts at LStickX, so None never gets an entry. A type with no class of its own (None,
			// MogaPocket) keeps the plain ControllerInputInfo, named after the input.
			for (ControllerInput id = ControllerInput.LStickX; id<=ControllerInput.Touchpanel; id++)
			{
				mapControllerInput[id] = new ControllerInputInfo();
				if (controllerType == InputControllerType.WindowsXBox)
				{
					mapControllerInput[id] = new ControllerInputWindowsXBox();
				}
				else if (controllerType == InputControllerType.AndroidXBox)
				{
					mapControllerInput[id] = new ControllerInputAndroidXBox();	
				}
				else if (controllerType == InputControllerType.ProjectShield)
				{
					mapControllerInput[id] = new ControllerInputProjectShield();	
				}
				else if (controllerType == InputControllerType.MogaPocket)
				{
					//currently doesn't do anything
				}
		
				// The subclass initialize looks the name up in the table that detectControllerType
				// filled, so detection has to happen first, as it does above.
				mapControllerInput[id].initialize(id.ToString());
			}
			
			// Relies on enum order: LStickX through RTrigger are the eight axes, so the bumpers
			// and buttons keep isAxis false. Reordering the enum changes which entries count as
			// axes.
			for (ControllerInput axisId = ControllerInput.LStickX; axisId<=ControllerInput.RTrigger; axisId++)
			{
				mapControllerInput[axisId].isAxis = true;
			}
		}
	}
	
	protected void detectControllerType()
	{
		controllerType = InputControllerType.None;
		
		string[] names = Input.GetJoystickNames();
		
		// Editor and Windows player are assumed to be an Xbox pad without checking names.
		// Elsewhere the first joystick's name decides, when one is reported.
		if (Application.isEditor)
		{
			controllerType = InputControllerType.WindowsXBox;
			ControllerInputWindowsXBox.initializeInput();
		}
		else if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			controllerType = InputControllerType.WindowsXBox;
			ControllerInputWindowsXBox.initializeInput();
		}
		else if (names.Length > 0 && names[0].ToUpper().Contains("GENERIC X-BOX"))
		{
			controllerType = InputControllerType.AndroidXBox;
			ControllerInputAndroidXBox.initializeInput();
		}
		else if (names.Length > 0 && names[0].ToUpper().Contains("NVIDIA_JOYPAD"))
		{
			controllerType = InputControllerType.ProjectShield;
			ControllerInputProjectShield.initializeInput();	
		}
		else if (detectMogaController())
		{
			controllerType = InputControllerType.MogaPocket;
		}
		
		Debug.Log("Detected controller type: " + controllerType.ToString());
	}
	
	protected bool detectMogaController()
	{
		return false;
	}
	
	/// <summary>
	/// One flag per finger id, MAX_TOUCHES (32) of them, cleared at the start of every onUpdate.
	/// </summary>
	protected bool[] evtConsumed = new bool[MAX_TOUCHES];
	
	public void clearConsumedFlags()
	{
		for (int i=0; i<MAX_TOUCHES; i++)
		{
			evtConsumed[i] = false;	
		}
	}
	
	public void consume(int fingerId)
	{
		// Ids of 32 or more are ignored here, but isEventConsumed has no such check and throws
		// IndexOutOfRangeException for them.
		if (fingerId < MAX_TOUCHES)
		{
			evtConsumed[fingerId] = true;	
		}
	}
	
	public bool isEventConsumed(int fingerId)
	{
		return evtConsumed[fingerId];	
	}
	
	protected int touchCount = 0;
	protected Touch touch;
	
	protected bool mouseLeftDown = false;
	protected bool mouseRightDown = false;
	protected Vector2 lastPosMouse;
	
	protected Vector2 mouseLeftDownPos;
	protected float timeMouseDown;
	
	protected string keyInput;
	protected bool needShow;
	protected string keyTextShow;
	protected KeyboardInputHandler keyboardHandler;
	
	/// <summary>
	/// Only stores the request; onGuiUpdate later clears needShow.
	/// </summary>
	public void showTouchKeyboard(KeyboardInputHandler keyboardHandler, string s)
	{
		needShow = true;	
		keyTextShow = s;
		this.keyboardHandler = keyboardHandler;
	}
	
	public void onGuiUpdate()
	{
		if (needShow)
		{
			needShow = false;
		}
	}

	public void onUpdate()
	{

		// Cleared before dispatch, so flags that handlers set last only for this frame.
		clearConsumedFlags();

		if (inputMode == InputMode.TOUCH)
		{
			touchCount = Input.touchCount;
			
			if (touchCount>0)
			{
				for (int i=0; i<touchCount; i++)
				{
					// The bounds count is reset for each touch, not once per frame, so each
					// finger's handlers start from a fresh count.
					touch = Input.GetTouch(i);
				
					SimpleGUI.instance.resetEventBoundsCount(); //hack events to go to the topmost hotspot first
					foreach (ProcessTouchHandler handler in listTouchHandlers)
					{
						handler(touch.position, touch.phase, touch.fingerId, touch.tapCount, touch.deltaPosition);
					}
					
				}
			}
			
			SimpleGUI.instance.processTouchButtonSpecial();
		}
		else if (inputMode == InputMode.CONTROLLER)
		{
			//reset the consume flags so the game client code will know what is consumed
			foreach (KeyValuePair<ControllerInput, ControllerInputInfo> kvp in mapControllerInput)
			{
				kvp.Value.resetConsume();
			}

			SimpleGUI.instance.processController();
		}
		else if (inputMode == InputMode.TOUCH_SIMULATE)
		{
			
			// Drag moves are sent before the press checks. On a press frame the flag is still
			// false, so no move goes out; on a release frame one last Moved is sent before Ended.
			if (mouseLeftDown)
			{
				// Input.mousePosition is a Vector3, and the difference is narrowed to a Vector2,
				// dropping z.
				Vector2 posDelta = Input.mousePosition - (Vector3) lastPosMouse;
				lastPosMouse = Input.mousePosition;
				SimpleGUI.instance.resetEventBoundsCount();
				foreach (ProcessTouchHandler handler in listTouchHandlers)
				{
					handler(Input.mousePosition, TouchPhase.Moved, 1, 0, posDelta);
				}
			}
			
			// The right button simulates a two-finger gesture: fingers 1 and 2 get identical
			// positions and deltas.
			if (mouseRightDown)
			{
				Vector2 posDelta = Input.mousePosition - (Vector3) lastPosMouse;
				lastPosMouse = Input.mousePosition;
				SimpleGUI.instance.resetEventBoundsCount();
				foreach (ProcessTouchHandler handler in listTouchHandlers)
				{
					handler(Input.mousePosition, TouchPhase.Moved, 1, 0, posDelta);
					handler(Input.mousePosition, TouchPhase.Moved, 2, 0, posDelta);
				}
			}
			
			// The else-if chain handles at most one press or release per frame, checked in the
			// order left, right, middle.
			if (Input.GetMouseButtonDown(0))
			{
				lastPosMouse = Input.mousePosition;
				
				mouseLeftDownPos = Input.mousePosition;
				mouseLeftDown = true;
				timeMouseDown = Time.realtimeSinceStartup;
				
				SimpleGUI.instance.resetEventBoundsCount();
				foreach (ProcessTouchHandler handler in listTouchHandlers)
				{
					handler(Input.mousePosition, TouchPhase.Began, 1, 0, Vector2.zero);
				}
			}
			else if (Input.GetMouseButtonUp(0))
			{
				mouseLeftDown = false;
					
				int tapCount = 0;
				// Example: on a screen 1080 pixels high, a release within 0.3 s and less than 54
				// pixels from the press point counts as one tap.
				if ((Time.realtimeSinceStartup - timeMouseDown) < 0.3f && Vector2.Distance(mouseLeftDownPos, Input.mousePosition) < Screen.height * 0.05f)
				{
					tapCount = 1;	//we consider it to be a tap only if the button is held down for less than 0.3 second and the mouse is less than 5% of the screen's height
				}
				
				SimpleGUI.instance.resetEventBoundsCount();
				foreach (ProcessTouchHandler handler in listTouchHandlers)
				{
					handler(Input.mousePosition, TouchPhase.Ended, 1, tapCount, Vector2.zero);
				}
			}
			else if (Input.GetMouseButtonDown(1))
			{
				lastPosMouse = Input.mousePosition;
				
				mouseRightDown = true;
				
				SimpleGUI.instance.resetEventBoundsCount();
				foreach (ProcessTouchHandler handler in listTouchHandlers)
				{
					handler(Input.mousePosition, TouchPhase.Began, 1, 0, Vector2.zero);
					handler(Input.mousePosition, TouchPhase.Began, 2, 0, Vector2.zero);
				}
			}
			else if (Input.GetMouseButtonUp(1))
			{
				mouseRightDown = false;
				
				SimpleGUI.instance.resetEventBoundsCount();
				foreach (ProcessTouchHandler handler in listTouchHandlers)
				{
					handler(Input.mousePosition, TouchPhase.Ended, 1, 0, Vector2.zero);
					handler(Input.mousePosition, TouchPhase.Ended, 2, 0, Vector2.zero);
				}
			}
			else if (Input.GetMouseButtonDown(2))
			{
				// The middle button sends Began and then Ended in the same frame, with tapCount 2,
				// for finger 1.
				SimpleGUI.instance.resetEventBoundsCount();
				foreach (ProcessTouchHandler handler in listTouchHandlers)
				{
					handler(Input.mousePosition, TouchPhase.Began, 1, 0, Vector2.zero);
					handler(Input.mousePosition, TouchPhase.Ended, 1, 2, Vector2.zero);
				}
			}
			
			SimpleGUI.instance.processTouchButtonSpecial();
		}
		else if (inputMode == InputMode.MOUSE_AND_KEY)
		{
			SimpleGUI.instance.processMouseAndKey();
		}
	}
}
