/*
 * When no GameMgr exists yet, copies this object's scene, position, yaw and inspector settings
 * into GameConfig, then loads the start scene so a game begins from here. Its camera is disabled
 * in every case, and the editor marks it with a green wire sphere.
 */
using UnityEngine;

public class DebugGame : MonoBehaviour
{
	public QuestDebug[] questDebugData;
	public string[] items;
	public int startLevel = 10;
	public int startReputation = 350;
	
	void Start()
	{
		// only process when no GameMgr, no need to reload the level in that case
		if (GameMgr.instance == null)
		{
			GameConfig.DEBUG_GAME_START_SCENE = Application.loadedLevelName;
			GameConfig.DEBUG_GAME_START_POS = gameObject.transform.position;			
			GameConfig.DEBUG_GAME_START_FACING = gameObject.transform.eulerAngles.y;
			GameConfig.DEBUG_GAME_START_LEVEL = startLevel;
			GameConfig.debugQuestData = questDebugData;
			GameConfig.debugItems = items;
			GameConfig.debugReputation = startReputation;
			
			Application.LoadLevel(MyGameMgr.getStartGameSceneName());
		}

		if (camera != null)
		{
			camera.enabled = false;
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, 1);
	}
}
