using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Loot tables from Resources/Data/loot.txt, one entry per line, tab-separated:
/// lootId, itemId, chance, count; '#' starts a comment. Also owns the pool of loot containers
/// left on dead actors.
/// </summary>
public class LootDefMgr
{
	public static string PREFAB_LOOT_CONTAINER = "loot/LootContainer";
	protected static string POOL_NAME = "LootContainer";
	
	protected static Dictionary<string, LootDef> mapLootDefs;
	
	/// <summary>
	/// Name of the ObjectPoolMgr pool the dead state takes a loot container from. Reading it
	/// creates the pool if the pool manager lacks it (first death, or a new manager).
	/// </summary>
	public static string POOL_LOOT_CONTAINER {
		get {
			// createObjectPool returns the pool as is when it exists
			ObjectPoolMgr.instance.createObjectPool(POOL_NAME, Resources.Load(PREFAB_LOOT_CONTAINER) as GameObject, 1).autoExpand = true;
			return POOL_NAME;
		}
	}
	
	// null when unknown
	public static LootDef getLootDef(string id) {
		if (mapLootDefs == null) {
			load();
		}
		LootDef def = null;
		mapLootDefs.TryGetValue(id, out def);
		return def;
	}
	
	protected static void load() {
		mapLootDefs = new Dictionary<string, LootDef>();
		foreach (string[] c in FileMgr.getResourceDataRows("loot", 4)) {
			LootDef def;
			if (!mapLootDefs.TryGetValue(c[0], out def)) {
				def = new LootDef();
				def.id = c[0];
				mapLootDefs[def.id] = def;
			}
			LootDef.LootEntry e = new LootDef.LootEntry();
			e.itemId = c[1];
			e.chance = float.Parse(c[2], CultureInfo.InvariantCulture);
			e.count = int.Parse(c[3]);
			def.entries.Add(e);
		}
	}
}
