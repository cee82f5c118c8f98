using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Settings that carry over from one scene to the next: the save slot, the link target of a
/// travel, the debug start recorded by DebugGame, and the scene descriptions.
/// </summary>
public class GameConfig
{
	public static int activeSlotIndex = 0;
	
	// recorded by DebugGame, read by the level start (GameMgr)
	public static string DEBUG_GAME_START_SCENE = null;
	public static Vector3 DEBUG_GAME_START_POS;
	public static float DEBUG_GAME_START_FACING;
	public static int DEBUG_GAME_START_LEVEL;
	public static QuestDebug[] debugQuestData;
	public static string[] debugItems;
	public static int debugReputation;
	
	protected static string linkTarget = null;
	protected static Dictionary<string, SceneInfo> sceneInfos = null;
	
	// the object the player is placed at when the next level starts
	public static void setLinkTarget(string objectName)
	{
		linkTarget = objectName;
	}
	
	public static string getLinkTarget()
	{
		return linkTarget;
	}
	
	// null for a scene without a description; data in Resources/Data/scenes.txt (name TAB description)
	public static SceneInfo getSceneInfo(string sceneName)
	{
		if (sceneInfos == null) {
			sceneInfos = new Dictionary<string, SceneInfo>();
			foreach (string[] cols in FileMgr.getResourceDataRows("scenes", 2)) {
				SceneInfo info = new SceneInfo();
				info.sceneDesc = cols[1];
				sceneInfos[cols[0]] = info;
			}
		}
		
		SceneInfo result;
		if (sceneName != null && sceneInfos.TryGetValue(sceneName, out result)) {
			return result;
		}
		return null;
	}
}
