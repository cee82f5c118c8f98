using UnityEngine;

/// <summary>
/// Keeps the object at the followed transform, with the offset it had when tFollow was set.
/// </summary>
public class FollowTransformPos : MonoBehaviour
{
	protected Transform follow;
	protected Vector3 offset;
	
	public Transform tFollow
	{
		get { return follow; }
		set {
			follow = value;
			if (follow != null) {
				offset = transform.position - follow.position;
			}
		}
	}
	
	void LateUpdate()
	{
		if (follow != null) {
			transform.position = follow.position + offset;
		}
	}
}
