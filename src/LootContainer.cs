using UnityEngine;

/// <summary>
/// Loot left on a dead actor, or in a container. When the player activates it (SwipeLook.MSG_ACTIVATE),
/// the loot window opens on its inventory and the game pauses, unless a KeyLock on it is still locked.
/// </summary>
public class LootContainer : MonoBehaviour
{
	protected Inventory inventory;
	
	public void setInventory(Inventory inv) {
		inventory = inv;
	}
	
	void onActivate() {
		KeyLock keyLock = GetComponent<KeyLock>();
		if (inventory == null || inventory.isLootEmpty() || (keyLock != null && keyLock.isLocked())) {
			return;
		}
		showLoot(inventory, name, null, false);
	}
	
	// the loot window on inv (a pickpocket target makes each take a detection check); the game pauses
	public static void showLoot(Inventory inv, string title, GameActor pickPocketTarget, bool itemsTakenAreStolen) {
		GuiInventoryLoot.instance.setInventory(inv);
		GuiInventoryLoot.instance.configure(title, pickPocketTarget, itemsTakenAreStolen);
		SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_LOOT);
		if (!GameMgr.instance.isGamePaused()) {
			GameMgr.instance.pauseGame();
		}
	}
}
