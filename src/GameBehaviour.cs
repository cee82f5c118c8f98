using UnityEngine;

/// <summary>
/// A behaviour driven by GameMgr once registered with GameMgr.registerGameBehaviour.
/// </summary>
public class GameBehaviour : MonoBehaviour
{
	// onFrame every frame when set
	public bool updateFrame = false;
	
	public virtual void onFrame() {}
	
	// at the registered interval
	public virtual void onUpdate() {}
	
	// at each init stage of the level start
	public virtual void onGameInit(InitLevel level) {}
}
