/*
 * Toggles between first and third person camera on each press, or dismounts instead while the
 * player is riding; toggles less than one second apart are ignored, and timeLastToggle changes
 * only when a toggle happens.
 */
using UnityEngine;


public class BtnToggleCameraModeOnly : SimpleEventHandler
{
	protected float timeLastToggle = 0;
	protected SimplePushButton myButton;

	void Awake()
	{
		myButton = GetComponent<SimplePushButton>();	
	}
	

	public override void onEvent(SimpleGUIElement elem)
	{
		if (GameActorPlayer.instance.isRiding)
		{
			GameActorPlayer.instance.dismount();
		}
		else
		{
			doToggleCamera();
		}
	}
	
	
	protected void doToggleCamera()
	{
		// ignore it if they have clicked a short while ago
		if (Time.time - timeLastToggle < 1f)
		{
			return;
		}
		
		// now toggle:
		CameraMgr.Mode mode = CameraMgr.instance.cameraModeId;
		
		if (mode == CameraMgr.Mode.Third)
		{
			CameraMgr.instance.cameraModeId = CameraMgr.Mode.First;
		}
		else
		{
			CameraMgr.instance.cameraModeId = CameraMgr.Mode.Third;
		}
		
		timeLastToggle = Time.time;
	}
}
