using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Definition of an item kind, read by ItemDefMgr from Resources/Data/items.txt.
/// </summary>
public class ItemDef
{
	public enum ItemType { GEM, BOOK, WEAPON_MELEE, WEAPON_RANGE, WEAPON_MAGIC, SHIELD, POTION, MISC }
	public enum ItemCategory { WEAPON, ARMOR, CONSUMABLE, MISC, QUEST }
	
	public string id;
	public string name;
	public string desc;
	public ItemType type;
	public ItemCategory category;
	public Attribute.AttributeId attId;	// skill used with a weapon
	public string data;			// a book's journal entry id
	public string guiPrefabName;
	public string questId;		// null for items that belong to no quest
	public float weight;
	public int value;
	public int armor;
	public List<UseEffect> useEffects = new List<UseEffect>();
	public EnhancementDef enhancement;	// what a gem gives the item it enhances; null for other items
	
	public bool isWeapon() {
		return type == ItemType.WEAPON_MELEE || type == ItemType.WEAPON_RANGE || type == ItemType.WEAPON_MAGIC;
	}
	
	// Can be put on an action slot.
	public bool isLinkable() {
		return isWeapon() || type == ItemType.POTION;
	}
	
	public bool isEnhanceable() {
		return isWeapon() || type == ItemType.SHIELD;
	}
	
	// Quest items cannot be dropped.
	public bool isDestroyable() {
		return questId == null;
	}
	
	public bool hasUseEffects() {
		return useEffects.Count > 0;
	}
}
