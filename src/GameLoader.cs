using UnityEngine;

/// <summary>
/// The loader of the "GameLoader" level, which travel goes through: it loads the scene the player
/// travels to (the player's currentScene; the game's objects are kept through the loads).
/// </summary>
public class GameLoader : MonoBehaviour
{
	void Start()
	{
		MyGameMgr.getInstance().loadScene(GameActorPlayer.instance.currentScene);
	}
}
