using UnityEngine;

/// <summary>
/// A world item offered for taking (data object of the "ConfirmLootWorld" event).
/// </summary>
public class LootWorld
{
	public WorldItem worldItem;
	
	public LootWorld(WorldItem worldItem) {
		this.worldItem = worldItem;
	}
	
	// The item goes into the player's inventory and leaves the world.
	public void takeItem() {
		GameActorPlayer.instance.inventory.addItemInstance(ItemDefMgr.getItemDef(worldItem.itemId));
		Object.Destroy(worldItem.gameObject);
	}
}
