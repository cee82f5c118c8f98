using UnityEngine;

/// <summary>
/// Loot left on a dead actor. When the player activates it (SwipeLook.MSG_ACTIVATE), the loot
/// window opens on its inventory and the game pauses.
/// </summary>
public class LootContainer : MonoBehaviour
{
	protected Inventory inventory;
	
	public void setInventory(Inventory inv) {
		inventory = inv;
	}
	
	void onActivate() {
		if (inventory == null || inventory.isLootEmpty()) {
			return;
		}
		GuiInventoryLoot.instance.setInventory(inventory);
		GuiInventoryLoot.instance.configure(name, null, false);
		SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_LOOT);
		if (!GameMgr.instance.isGamePaused()) {
			GameMgr.instance.pauseGame();
		}
	}
}
