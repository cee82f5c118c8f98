using UnityEngine;

/// <summary> One pooled copy and whether it is handed out. </summary>
public class ObjectPoolEntry
{
	public GameObject obj;
	public bool inUse;
}
