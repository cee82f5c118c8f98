using UnityEngine;

/// <summary>
/// The attack button (the AnimatedButton "BtnAttack"): a press makes the player strike, once its
/// attack timer allows (GameActor.onAttack).
/// </summary>
public class BtnAttack : AnimatedButtonHandler
{
	public override void processButtonActivated(AnimatedButton btn, Vector2 pos, int fingerId)
	{
		if (GameActorPlayer.instance.timerAttack.isReady() && !GameActorPlayer.instance.isDead()) {
			GameActorPlayer.instance.onAttack();
		}
	}
}
