/*
 * Handles jumping: an activated button event calls the player's generic action with the element's
 * data, and while the button is enabled, double-tapping A or D jumps left or right along the
 * player's right vector.
 */
using UnityEngine;


public class BtnJump : SimpleEventHandler
{
	public GameActorPlayer actorPlayer;
	
	protected SimplePushButton myButton;

	float timeLastStrafeLeft;
	float timeLastStrafeRight;

	void Awake()
	{
		if (actorPlayer == null)
		{
			GameObject goPlayer = GameObject.Find("Player");
			actorPlayer = goPlayer.GetComponent<GameActorPlayer>();
		}

		myButton = GetComponent<SimplePushButton>();	
	}


	public override void onEvent(SimpleGUIElement elem)
	{
		if (myButton.btnState == SimpleButton.ButtonState.BTN_ACTIVATED)
		{
			actorPlayer.onAction(elem.elemData1, elem.elemData2, elem.elemInt, elem.elemFloat);
		}
	}

	void Update()
	{
		if (myButton.isEnabled)
		{
			if (Input.GetKeyDown(KeyCode.A))
			{
				// A press under 0.5 s after the previous one counts as a double tap; the time is
				// recorded on every press.
				if (Time.time - timeLastStrafeLeft < 0.5f)
				{
					actorPlayer.doJumpAction(-actorPlayer.myTransform.right);
				}
				timeLastStrafeLeft = Time.time;
			}
			
			if (Input.GetKeyDown(KeyCode.D))
			{
				if (Time.time - timeLastStrafeRight < 0.5f)
				{
					actorPlayer.doJumpAction(actorPlayer.myTransform.right);
				}
				timeLastStrafeRight = Time.time;
			}
		}
	}
}
