using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gold, items and equipment of an actor, a shop or a container. Items whose type has no equip
/// slot (gems, books, potions, lockpicks, ...) stack: one ItemInstance per definition with a
/// quantity. Equippable items are single instances.
/// </summary>
[System.Serializable]
public class Inventory
{
	public enum EquipSlot { NONE, PRIMARY, SECONDARY }
	
	public int gold;
	
	protected List<ItemInstance> listItems = new List<ItemInstance>();
	protected Dictionary<EquipSlot, ItemInstance> mapEquipped = new Dictionary<EquipSlot, ItemInstance>();
	
	public int getGold() {
		return gold;
	}
	
	public void setGold(int amount) {
		gold = amount;
	}
	
	public void modifyGold(int delta) {
		gold += delta;
	}
	
	// Takes the amount only when there is enough.
	public bool consumeGold(int amount) {
		if (gold < amount) {
			return false;
		}
		gold -= amount;
		return true;
	}
	
	// A copy: callers sort it or remove items while walking it.
	public List<ItemInstance> getAllItems() {
		return new List<ItemInstance>(listItems);
	}
	
	public List<ItemInstance> getItemsByType(ItemDef.ItemType type) {
		List<ItemInstance> list = new List<ItemInstance>();
		foreach (ItemInstance ii in listItems) {
			if (ii.def.type == type) {
				list.Add(ii);
			}
		}
		return list;
	}
	
	public List<ItemInstance> getItemsByCategory(ItemDef.ItemCategory category) {
		List<ItemInstance> list = new List<ItemInstance>();
		foreach (ItemInstance ii in listItems) {
			if (ii.def.category == category) {
				list.Add(ii);
			}
		}
		return list;
	}
	
	/// <summary>
	/// Adds one unit: onto the existing stack for stackable definitions, else as a new instance.
	/// Returns the instance that holds it.
	/// </summary>
	public ItemInstance addItemInstance(ItemDef def) {
		if (ItemDefMgr.getEquipSlotFromItemType(def.type) == EquipSlot.NONE) {
			ItemInstance stack = findItembyId(def.id);
			if (stack != null) {
				stack.currentQuantity++;
				return stack;
			}
		}
		ItemInstance ii = new ItemInstance(def);
		listItems.Add(ii);
		return ii;
	}
	
	public void addItemInstances(ItemDef def, int qty) {
		for (int i = 0; i < qty; i++) {
			addItemInstance(def);
		}
	}
	
	// Removes the whole stack, unequipping it first.
	public void removeItemInstance(ItemInstance ii) {
		unequipItem(ii);
		listItems.Remove(ii);
	}
	
	// Uses up one unit; the stack goes when none is left.
	public void consumeItemInstance(ItemInstance ii) {
		ii.currentQuantity--;
		if (ii.currentQuantity <= 0) {
			removeItemInstance(ii);
		}
	}
	
	public bool containsItemInstance(ItemInstance ii) {
		return listItems.Contains(ii);
	}
	
	public ItemInstance findItembyId(string defId) {
		foreach (ItemInstance ii in listItems) {
			if (ii.def.id == defId) {
				return ii;
			}
		}
		return null;
	}
	
	public bool isLootEmpty() {
		return listItems.Count == 0 && gold == 0;
	}
	
	public void clear() {
		listItems.Clear();
		mapEquipped.Clear();
		gold = 0;
	}
	
	public float getTotalWeight() {
		float total = 0f;
		foreach (ItemInstance ii in listItems) {
			total += ii.def.weight * ii.currentQuantity;
		}
		return total;
	}
	
	public bool isEquipped(ItemInstance ii) {
		return mapEquipped.ContainsValue(ii);
	}
	
	public ItemInstance getEquippedItem(EquipSlot slot) {
		ItemInstance ii = null;
		mapEquipped.TryGetValue(slot, out ii);
		return ii;
	}
	
	// Puts the item in its slot, replacing what was there; items without a slot are ignored.
	public void equipItem(ItemInstance ii) {
		EquipSlot slot = ItemDefMgr.getEquipSlotFromItemType(ii.def.type);
		if (slot != EquipSlot.NONE) {
			mapEquipped[slot] = ii;
		}
	}
	
	public void unequipItem(ItemInstance ii) {
		EquipSlot slot = ItemDefMgr.getEquipSlotFromItemType(ii.def.type);
		if (getEquippedItem(slot) == ii) {
			mapEquipped.Remove(slot);
		}
	}
}
