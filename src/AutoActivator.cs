using UnityEngine;

/// <summary>
/// Forwards the activate message to its target when the player enters this trigger.
/// </summary>
public class AutoActivator : MonoBehaviour 
{
	public GameObject targetToActivate;
	
	protected Vector3 dir;
	
	void Start () {
	}
	
	void OnTriggerEnter(Collider other) {
		// we don't care unless the player is activating
		if (other.gameObject.layer != MyGameMgr.LAYER_PLAYER) {
			return;
		}
		// if we get here, the player touched us, so run the object touch / activate event
		targetToActivate.SendMessage(SwipeLook.MSG_ACTIVATE,SendMessageOptions.DontRequireReceiver);
	}		
}
