/*
 * Sets the camera manager's mode to the one chosen on this component.
 */
using UnityEngine;

public class BtnSetCameraMode : SimpleEventHandler
{
	public CameraMgr.Mode camMode;
	
	void Awake()
	{	
	}
	
	
	public override void onEvent(SimpleGUIElement elem)
	{
		CameraMgr.instance.cameraModeId = camMode;
	}
	
	
}
