/*
 * At start, finds the player if none is assigned and hands it the virtual stick on this same
 * object.
 */
using UnityEngine;


public class BtnPlayerStick : VirtualStickHandler
{
	
	public GameActorPlayer actorPlayer;

	// Use this for initialization
	void Start ()
	{
		if (actorPlayer == null)
		{
			GameObject goPlayer = GameObject.Find("Player");
			actorPlayer = goPlayer.GetComponent<GameActorPlayer>();
		}
		
		VirtualStick stick = (VirtualStick) GetComponent(typeof(VirtualStick));
		actorPlayer.setStick(stick);
	}
}
