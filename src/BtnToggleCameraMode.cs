/*
 * One button with two gestures: a short tap toggles between first and third person camera, while
 * holding longer than timeTriggerHide (0.8 s) toggles sneaking. onEvent records when the press
 * began and, on release, dismounts a riding player or toggles the camera after a short press;
 * Update watches the held button and makes the sneak change once. checkForSneak links the two and
 * is cleared on every event and after each sneak attempt.
 */
using UnityEngine;


public class BtnToggleCameraMode : SimpleEventHandler
{
	public Texture texNormal;
	public Texture texHidden;
	
	protected float timeTriggerHide = 0.8f;
	
	protected float timeLastToggle = 0;
	protected float timeActivated = 0;
	protected SimplePushButton myButton;
	protected bool checkForSneak = false;

	void Awake()
	{
		myButton = GetComponent<SimplePushButton>();	
	}
	

	public override void onEvent(SimpleGUIElement elem)
	{
		checkForSneak = false;

		if (myButton.btnState == SimpleButton.ButtonState.BTN_ACTIVATED)
		{
			// don't hide on mount
			if (!GameActorPlayer.instance.isRiding)
			{
				timeActivated = Time.time;
				// Not set while riding, so holding the button while mounted never tries to sneak.
				checkForSneak = true;
			}
		}
		else if (myButton.btnState == SimpleButton.ButtonState.BTN_RELEASED)
		{
			if (GameActorPlayer.instance.isRiding)
			{
				GameActorPlayer.instance.dismount();
			}
			else
			{
				// For example, released after 0.5 s the camera toggles; after 1.0 s Update has
				// already run the sneak branch, so nothing happens here.
				if (Time.time - timeActivated < timeTriggerHide)
				{
					// normal click, toggle camera
					doToggleCamera();
				}
			}
		}
	}
	
	
	void Update()
	{
		if (!myButton.isEnabled)
			return;

		if (!checkForSneak)
			return;
		
		if (myButton.btnState == SimpleButton.ButtonState.BTN_ACTIVATED)
		{
			if (Time.time - timeActivated > timeTriggerHide)
			{
				if (GameActorPlayer.instance.isSneaking)
				{
					// stop sneaking
					
					GameActorPlayer.instance.isSneaking = false;
				}
				// if the player tries to sneak during combat...		
				else if (!GameActorPlayer.instance.isRiding && !GameActorPlayer.instance.isInCombat())
				{
					if (GameActorPlayer.instance.checkDetected() == null)
					{
						GameActorPlayer.instance.isSneaking = true;
					}
					else
					{
						MyGameMgr.getInstance().showMessage("Hide failed.");
					}
				}
				else
				{
					MyGameMgr.getInstance().showMessage("You can't hide right now.");
				}
				
				checkForSneak = false;
			}	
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
