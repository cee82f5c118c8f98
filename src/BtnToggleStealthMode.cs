using UnityEngine;


public class BtnToggleStealthMode : SimpleEventHandler
{
	protected float timeLastToggle = 0;
	protected SimplePushButton myButton;

	void Awake()
	{
		myButton = GetComponent<SimplePushButton>();	
	}
	

	public override void onEvent(SimpleGUIElement elem)
	{
		doToggleStealth();
	}
	
	
	protected void doToggleStealth()
	{
		// ignore it if they have clicked a short while ago
		if (Time.time - timeLastToggle < 1f)
		{
			return;
		}

		// now toggle stealth:
		
		// if already sneaking, stop
		if (GameActorPlayer.instance.isSneaking)
		{
			GameActorPlayer.instance.isSneaking = false;
		}
		// if the player tries to sneak, but they're riding, or in combat...		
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

		// Set even when hiding failed, so failed tries also wait a second.
		timeLastToggle = Time.time;
	}
}
