using UnityEngine;

/// <summary> Receives the touch phases of the AnimatedButton it is attached to. </summary>
public class AnimatedButtonHandler : MonoBehaviour
{
	public virtual void processButtonActivated(AnimatedButton btn, Vector2 pos, int fingerId)
	{
	}
	
	public virtual void processButtonActiveContinued(AnimatedButton btn, Vector2 pos, Vector2 posDelta, int fingerId)
	{
	}
	
	public virtual void processButtonDeactivated(AnimatedButton btn, Vector2 pos, int fingerId)
	{
	}
	
	public virtual void processButtonReleased(AnimatedButton btn, Vector2 pos, int fingerId)
	{
	}
}
