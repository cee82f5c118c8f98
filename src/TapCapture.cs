using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Full-screen catcher used while a key is being rebound (made the only modal element by
/// CaptureKeyPanel). In the frame any key goes down, or on a tap, its handlers get onEvent with
/// elemData1 "CaptureKey"; the handler reads the key with Input.GetKeyDown in the same frame.
/// </summary>
public class TapCapture : SimpleGUIElement
{
	public GameObject objHandler;
	
	protected List<SimpleEventHandler> handlers = new List<SimpleEventHandler>();
	protected static KeyCode[] allKeys = (KeyCode[])System.Enum.GetValues(typeof(KeyCode));
	
	public override void init()
	{
		if (initialized == true) return;
		base.init();
		elemData1 = "CaptureKey";
		if (objHandler != null) handlers.AddRange(objHandler.GetComponents<SimpleEventHandler>());
		handlers.AddRange(GetComponents<SimpleEventHandler>());
		SimpleGUI.instance.addElement(this, true);
	}
	
	void Update()
	{
		if (!SimpleGUI.instance.isModalElement(this)) return;
		foreach (KeyCode key in allKeys)
		{
			if (Input.GetKeyDown(key))
			{
				fire();
				return;
			}
		}
	}
	
	protected void fire()
	{
		foreach (SimpleEventHandler h in handlers)
		{
			h.onEvent(this);
		}
	}
	
	public override bool isInBounds(Vector2 pos, int fingerId)
	{
		return true;
	}
	
	public override bool processActivated(Vector2 pos, int fingerId)
	{
		return true;
	}
	
	public override bool processReleased(Vector2 pos, int fingerId)
	{
		fire();
		return true;
	}
}
