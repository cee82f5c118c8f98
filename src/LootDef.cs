using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A loot table: each entry gives count copies of an item with the given chance (0..1).
/// </summary>
public class LootDef
{
	public class LootEntry
	{
		public string itemId;
		public float chance;
		public int count;
	}
	
	public string id;
	public List<LootEntry> entries = new List<LootEntry>();
	
	// Item definition ids, one per unit.
	public List<string> generateLootItemDefs() {
		List<string> list = new List<string>();
		foreach (LootEntry e in entries) {
			if (Random.value <= e.chance) {
				for (int i = 0; i < e.count; i++) {
					list.Add(e.itemId);
				}
			}
		}
		return list;
	}
}
