/*
 * Passes the push button's current state to the player's block action on each event.
 */
using UnityEngine;


public class BtnBlock : SimpleEventHandler
{
	public GameActorPlayer actorPlayer;
	
	protected SimplePushButton myButton;
	

	void Awake()
	{
		// Falls back to the scene object named "Player" when no actor is assigned.
		if (actorPlayer == null)
		{
			GameObject goPlayer = GameObject.Find("Player");
			actorPlayer = goPlayer.GetComponent<GameActorPlayer>();
		}

		myButton = GetComponent<SimplePushButton>();	
	}
	

	public override void onEvent(SimpleGUIElement elem)
	{ 
		actorPlayer.onActionBlock(myButton.btnState);
	}
}
