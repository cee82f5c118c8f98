using UnityEngine;

/// <summary>
/// General state data; each state reads the fields it needs (see ActorStateMgr: approach
/// distance, freeze seconds, work yaw, lead / journey speed, destination name, ...).
/// </summary>
[System.Serializable]
public class ActorStateDataSimple : ActorStateData
{
	public float fData;
	public string sData;
	public int nData;
	public bool bData;
	public Component comp;
}
