using UnityEngine;

/// <summary>
/// Marks an item lying in the world (MyGameMgr.createWorldItem) with its definition id. Activating
/// it asks whether to take it; the loot window's "ConfirmLootWorld" takes it.
/// </summary>
public class WorldItem : MonoBehaviour
{
	public string itemId;
	
	void onActivate()
	{
		GuiConfirmDialog.instance.showConfirmDialog(GuiInventoryLoot.instance, false, "Take " + ItemDefMgr.getItemDef(itemId).name + "?",
			new LootWorld(this), "ConfirmLootWorld", "CancelLootWorld");
	}
}
