/*
 * Loads every item row lazily into one static map on the first getItemDef call. Weapon types get
 * an ItemDefWeapon, which holds their power and variance; after loading, lookups only read the
 * map. getEquipSlotFromItemType maps item types to the slot they occupy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Item definitions from Resources/Data/items.txt, one per line, tab-separated:
/// id, name, type, category, attId, weight, value, armor, power, variance, guiPrefab, questId,
/// data, useEffects (effectId:level,...), desc, enhancement (a gem's bonus damage). "-" marks an
/// empty column; '#' starts a comment.
/// </summary>
public class ItemDefMgr
{
	public static string RESOURCE_GUI_BASE = "itemsGui/";
	public static string RESOURCE_WORLD_BASE = "itemsWorld/";
	
	protected static Dictionary<string, ItemDef> mapItemDefs;
	
	// null when unknown
	public static ItemDef getItemDef(string id) {
		if (mapItemDefs == null) {
			load();
		}
		ItemDef def = null;
		mapItemDefs.TryGetValue(id, out def);
		return def;
	}
	
	public static Inventory.EquipSlot getEquipSlotFromItemType(ItemDef.ItemType type) {
		switch (type) {
		case ItemDef.ItemType.WEAPON_MELEE:
		case ItemDef.ItemType.WEAPON_RANGE:
		case ItemDef.ItemType.WEAPON_MAGIC:
			return Inventory.EquipSlot.PRIMARY;
		case ItemDef.ItemType.SHIELD:
			return Inventory.EquipSlot.SECONDARY;
		}
		return Inventory.EquipSlot.NONE;
	}
	
	protected static void load() {
		mapItemDefs = new Dictionary<string, ItemDef>();
		foreach (string[] c in FileMgr.getResourceDataRows("items", 16)) {
			ItemDef def = new ItemDef();
			def.type = (ItemDef.ItemType)Enum.Parse(typeof(ItemDef.ItemType), c[2]);
			// The type is read first because it decides which class to build; the weapon object
			// replaces def before any other field is set, so nothing already filled in is lost.
			if (def.isWeapon()) {
				ItemDefWeapon w = new ItemDefWeapon();
				w.type = def.type;
				w.power = parseFloat(c[8]);
				w.variance = parseFloat(c[9]);
				def = w;
			}
			def.id = c[0];
			def.name = c[1];
			def.category = (ItemDef.ItemCategory)Enum.Parse(typeof(ItemDef.ItemCategory), c[3]);
			if (c[4] != "-") def.attId = (Attribute.AttributeId)Enum.Parse(typeof(Attribute.AttributeId), c[4]);
			def.weight = parseFloat(c[5]);
			def.value = int.Parse(c[6]);
			def.armor = int.Parse(c[7]);
			def.guiPrefabName = opt(c[10]);
			def.questId = opt(c[11]);
			def.data = opt(c[12]);
			if (c[13] != "-") {
				// Each entry is effectId:level, so "gold:50,talent:1" gives two use effects; an
				// entry without a colon throws IndexOutOfRangeException.
				foreach (string e in c[13].Split(',')) {
					string[] parts = e.Split(':');
					UseEffect ue = new UseEffect();
					ue.effectId = parts[0];
					ue.effectLevel = int.Parse(parts[1]);
					def.useEffects.Add(ue);
				}
			}
			def.desc = opt(c[14]);
			if (c[15] != "-") {
				// Built after desc is read, because the enhancement copies the item's name and
				// desc.
				def.enhancement = new EnhancementDef();
				def.enhancement.name = def.name;
				def.enhancement.desc = def.desc;
				def.enhancement.damage = parseFloat(c[15]);
			}
			// A repeated id replaces the earlier row.
			mapItemDefs[def.id] = def;
		}
	}
	
	static string opt(string s) {
		if (s == "-") return null;
		return s;
	}
	
	static float parseFloat(string s) {
		// Invariant culture keeps "0.5" parsing as one half on machines whose locale uses a
		// decimal comma.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}
