/*
 * Caches materials loaded from Resources by path, with a static instance set in Awake; reset
 * empties the cache.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialPoolMgr : MonoBehaviour
{
	public static MaterialPoolMgr instance;
	
	public Material[] materialAlwaysLoaded;
	private Dictionary<string, Material> htPool = new Dictionary<string, Material>();
	
	void Awake()
	{
		instance = this;
	}
	
	public void reset()
	{
		htPool.Clear();
	}
		
	// gets an asset as a material
	// path is relative to resources directory
	public Material getMaterial(string path)
	{
		Material mat = null;
		// Only successful loads are cached, so a missing path is retried and logged on every call
		// and returns null.
		if (htPool.TryGetValue(path, out mat) == false)
		{
			mat = Resources.Load(path) as Material;
			if (mat == null)
			{
				MonoBehaviour.print("******ERROR: failed to load material: " + path);
			}
			else
			{
				htPool.Add(path, mat);
			}
		}
		return mat;
	}
}
