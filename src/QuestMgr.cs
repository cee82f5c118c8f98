using UnityEngine;

/// <summary>
/// The player's quest tracking: the world marker of the quest shown on the local map.
/// </summary>
[System.Serializable]
public class QuestMgr
{
	public GameObject trackedQuestMarker;
	
	public GameObject getTrackedQuestMarker()
	{
		return trackedQuestMarker;
	}
}
