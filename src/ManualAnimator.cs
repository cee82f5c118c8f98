using UnityEngine;

/// <summary>
/// Plays single poses on a model outside the actor's own animation logic (the equipment screen).
/// </summary>
public class ManualAnimator : MonoBehaviour
{
	public void playOnce(string animName)
	{
		Animation anim = GetComponent<GameModel>().getModelAnimation();
		AnimationState state = anim[animName];
		if (state != null) {
			state.wrapMode = WrapMode.Once;
			anim.Play(animName);
		}
	}
}
