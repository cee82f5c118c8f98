using UnityEngine;

// a hand drawn culling region,
// World objects parented to this will not be rendered when the player is inside the area
// don't forget to add a child object with a Trigger collider and the PlayerCullAreaTrigger script!

public class CullArea : MonoBehaviour
{
	public GameObject objRootCull;
	
	void Start ()
	{
	}
	
	/// <summary>
	/// Only colliders on the player layer count. Entering hides objRootCull and leaving shows it
	/// again.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer != MyGameMgr.LAYER_PLAYER)
		{
			return;
		}
		
		GameUtil.setActiveState(objRootCull, false);
	}
	
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.layer != MyGameMgr.LAYER_PLAYER)
		{
			return;
		}

		GameUtil.setActiveState(objRootCull, true);
	}
}
