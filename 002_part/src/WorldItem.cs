using UnityEngine;

/// <summary>
/// Marks an item lying in the world (MyGameMgr.createWorldItem) with its definition id.
/// </summary>
public class WorldItem : MonoBehaviour
{
	public string itemId;
}
