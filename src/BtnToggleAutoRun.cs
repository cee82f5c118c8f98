/*
 * Toggles the player's auto-move: clears it if active, otherwise starts moving forward with
 * Vector2.up; presses are ignored while the player is dead.
 */
using UnityEngine;


public class BtnToggleAutoRun : SimpleEventHandler
{	
	protected SimplePushButton myButton;

	void Awake()
	{
		myButton = GetComponent<SimplePushButton>();
	}
	

	// called when the event is triggered
	public override void onEvent(SimpleGUIElement elem)
	{
		if (GameActorPlayer.instance.isDead())
			return;
		
		doToggleAutoRun();
	}
	
	
	protected void doToggleAutoRun()
	{
		if (GameActorPlayer.instance.autoMove)
		{
			GameActorPlayer.instance.clearAutoMove();
		}
		else
		{
			GameActorPlayer.instance.processAutoMove(Vector2.up);
		}
	}
}
