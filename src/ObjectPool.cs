using UnityEngine;
using System.Collections.Generic;

/// <summary> Copies of one prefab, kept inactive while free. </summary>
public class ObjectPool
{
	public GameObject prefab;
	public bool autoExpand;
	public List<ObjectPoolEntry> list = new List<ObjectPoolEntry>();
	
	/// <summary> Marks every copy free and deactivates it (copies destroyed with a scene are skipped). </summary>
	public void reset()
	{
		foreach (ObjectPoolEntry entry in list)
		{
			entry.inUse = false;
			if (entry.obj != null) entry.obj.SetActive(false);
		}
	}
}
