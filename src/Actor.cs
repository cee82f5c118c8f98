using UnityEngine;

/// <summary>
/// Base of every actor: how it is moving this frame (read by ActorController and the animation).
/// </summary>
public class Actor : MonoBehaviour
{
	public enum MoveState
	{
		IDLE,
		MOVE_FORWARD,
		MOVE_BACK,
		STRAFE_LEFT,
		STRAFE_RIGHT,
		DEAD
	}
	
	public MoveState moveStateBase = MoveState.IDLE;
}
