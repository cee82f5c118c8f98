using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Named pools of prefab copies. The copies live under this manager's object, which survives
/// scene loads; the first use creates the manager if no scene object holds one.
/// </summary>
public class ObjectPoolMgr : MonoBehaviour
{
	protected static ObjectPoolMgr m_instance;
	
	protected Dictionary<string, ObjectPool> pools = new Dictionary<string, ObjectPool>();
	
	public static ObjectPoolMgr instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new GameObject("ObjectPoolMgr").AddComponent<ObjectPoolMgr>();
			}
			return m_instance;
		}
	}
	
	void Awake()
	{
		m_instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary> Creates the pool with initialCount inactive copies; an existing pool of that name is returned as is. </summary>
	public ObjectPool createObjectPool(string name, GameObject prefab, int initialCount)
	{
		ObjectPool pool = getObjectPool(name);
		if (pool != null)
		{
			return pool;
		}
		pool = new ObjectPool();
		pool.prefab = prefab;
		pools[name] = pool;
		for (int i = 0; i < initialCount; i++)
		{
			addEntry(pool);
		}
		return pool;
	}
	
	protected ObjectPoolEntry addEntry(ObjectPool pool)
	{
		ObjectPoolEntry entry = new ObjectPoolEntry();
		entry.obj = (GameObject)Instantiate(pool.prefab);
		entry.obj.SetActive(false);
		entry.obj.transform.parent = transform;
		pool.list.Add(entry);
		return entry;
	}
	
	public ObjectPool getObjectPool(string name)
	{
		ObjectPool pool;
		pools.TryGetValue(name, out pool);
		return pool;
	}
	
	/// <summary>
	/// A free copy, activated; with none free an autoExpand pool makes a new one, otherwise (or for
	/// an unknown pool) null.
	/// </summary>
	public GameObject retrieveObject(string poolName)
	{
		ObjectPool pool = getObjectPool(poolName);
		if (pool == null)
		{
			return null;
		}
		ObjectPoolEntry found = null;
		foreach (ObjectPoolEntry entry in pool.list)
		{
			// A copy destroyed with a scene it was moved into is skipped.
			if (!entry.inUse && entry.obj != null)
			{
				found = entry;
				break;
			}
		}
		if (found == null)
		{
			if (!pool.autoExpand)
			{
				return null;
			}
			found = addEntry(pool);
		}
		found.inUse = true;
		found.obj.SetActive(true);
		return found.obj;
	}
	
	/// <summary>
	/// A copy of the prefab at the Resources path, from a pool named by the path (made on first use,
	/// auto-expanding). Null when there is no such prefab.
	/// </summary>
	public GameObject retrieveAutoObject(string resourcePath)
	{
		if (getObjectPool(resourcePath) == null)
		{
			GameObject prefab = Resources.Load(resourcePath) as GameObject;
			if (prefab == null)
			{
				return null;
			}
			createObjectPool(resourcePath, prefab, 0).autoExpand = true;
		}
		return retrieveObject(resourcePath);
	}
	
	/// <summary> Puts a handed-out copy back: deactivated, under the manager, free. The pool lists are not changed. </summary>
	public void returnObject(GameObject obj)
	{
		foreach (ObjectPool pool in pools.Values)
		{
			foreach (ObjectPoolEntry entry in pool.list)
			{
				if (entry.obj == obj)
				{
					entry.inUse = false;
					obj.SetActive(false);
					obj.transform.parent = transform;
					return;
				}
			}
		}
	}
	
	/// <summary> Returns every copy still handed out (on a scene change). </summary>
	public void returnAllPending()
	{
		foreach (ObjectPool pool in pools.Values)
		{
			foreach (ObjectPoolEntry entry in pool.list)
			{
				if (entry.inUse && entry.obj != null)
				{
					returnObject(entry.obj);
				}
			}
		}
	}
}
