using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An item (or a stack of one definition) held in an Inventory, with its enhancements.
/// </summary>
public class ItemInstance
{
	public static int MAX_ENHANCEMENTS = 3;
	
	public ItemDef def;
	public int currentQuantity = 1;
	public bool isStolen;
	public List<ItemEnhancement> listEnhancements = new List<ItemEnhancement>();
	
	public ItemInstance(ItemDef def) {
		this.def = def;
	}
	
	// errorCode is null on success, else the reason the enhancement was refused.
	public bool addEnhancement(ItemEnhancement e, out string errorCode) {
		if (!def.isEnhanceable()) {
			errorCode = "This item cannot be enhanced.";
			return false;
		}
		if (listEnhancements.Count >= MAX_ENHANCEMENTS) {
			errorCode = "This item cannot hold more enhancements.";
			return false;
		}
		listEnhancements.Add(e);
		errorCode = null;
		return true;
	}
	
	public bool hasGuiPrefab() {
		return !string.IsNullOrEmpty(def.guiPrefabName);
	}
	
	// A pooled copy of the item's GUI model.
	public GameObject getGuiPrefab() {
		return ObjectPoolMgr.instance.retrieveAutoObject(ItemDefMgr.RESOURCE_GUI_BASE + def.guiPrefabName);
	}
	
	// Value of the whole stack at the factor (1.0 buying, 0.10 selling).
	public int getGoldValue(float factor) {
		return (int)(def.value * currentQuantity * factor);
	}
	
	// One line each for name, value, weight, damage or armour, stolen; each ends with a newline.
	public string getBasicItemInfo(float goldFactor) {
		string s = def.name + "\n";
		s += "Value: " + getGoldValue(goldFactor) + "\n";
		s += "Weight: " + def.weight + "\n";
		ItemDefWeapon w = def as ItemDefWeapon;
		if (w != null) {
			s += "Damage: " + w.power + " (+/-" + Mathf.Round(w.variance * 100f) + "%)\n";
		}
		if (def.armor > 0) {
			s += "Armor: " + def.armor + "\n";
		}
		if (isStolen) {
			s += "Stolen\n";
		}
		return s;
	}
	
	public string getOtherItemInfo() {
		return getOtherItemInfo("\n", ": ");
	}
	
	/// <summary>
	/// Enhancements, use effects and the description, one entry per line joined by sep; nameSep
	/// parts an enhancement's name from its description.
	/// </summary>
	public string getOtherItemInfo(string sep, string nameSep) {
		List<string> lines = new List<string>();
		foreach (ItemEnhancement e in listEnhancements) {
			lines.Add(e.defSrc.name + nameSep + e.defSrc.desc + " (" + e.currentCharges + ")");
		}
		foreach (UseEffect ue in def.useEffects) {
			lines.Add(ue.getDesc());
		}
		if (!string.IsNullOrEmpty(def.desc)) {
			lines.Add(def.desc);
		}
		return string.Join(sep, lines.ToArray());
	}
}
