/*
 * Passes the button state to the player's magic action and, on each late update, hides the button
 * while the player says it should not be shown.
 */
using UnityEngine;

public class BtnMagic : SimpleEventHandler
{
	public GameActorPlayer actorPlayer;
	
	protected SimplePushButton myButton;
	

	void Awake()
	{
		myButton = GetComponent<SimplePushButton>();	
	}
	

	public override void onEvent(SimpleGUIElement elem)
	{ 
		GameActorPlayer.instance.onActionMagic(myButton.btnState);
	}
	
	
	void LateUpdate()
	{
		if (myButton.isEnabled)
		{
			if (!GameActorPlayer.instance.shouldShowMagicButton())
			{
				myButton.hide(false);
			}
		}
	}
}
