/*
 * Merchant screen with two modes. Buy mode lists shopInventory, which is filled from the NPC's
 * merchant loot definition; sell mode lists the player's inventory. initTrade must run first
 * because it sets currentNpc, which the sell path reads. Buying and selling go through
 * GuiConfirmDialog, which sends back the confirm command with the item as data, or a cancel that
 * restores the selection. CMD_TRADE_DONE only sets the public isDone flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiInventoryTrade : GuiInventory {
	public static GuiInventoryTrade instance = null;
	
	public SimpleGUIElement btnBuy;
	public SimpleGUIElement btnSell;
	
	public Inventory shopInventory;
	public SimpleGUIElement elemTradeValue;
	
	public bool isDone = false;
	
	protected string tradeMode;
	
	protected GameActorNpc currentNpc;
	
	void Awake() {
		instance = this;
	}	
	
	public override void hideItemInfo() {	
		txtBasicItemInfo.setText(string.Empty);		
		txtBasicItemInfo2.setText(string.Empty);
		elemTradeValue.hide(false);
		
		btnBuy.hide(false);
		btnSell.hide(false);
	}

	
	/// <summary>
	/// Any open confirm dialog is closed when the selection changes.
	/// </summary>
	protected override void onSelect() {	
		print("selection changed");
		GuiConfirmDialog.instance.hide();
		
		if(this.currentSelection == null) {
			hideItemInfo();
			return;
		}
		
		ItemInstance ii = (ItemInstance)currentSelection.getDataObject();
		if(ii == null) { // selected gold bag?
			hideItemInfo();
		} else {
			print("selected item ID: " + ii.def.id);
			elemTradeValue.show(false);
			
			showItemInfo(ii);
			// Buy mode shows the price at GOLD_FACTOR_BUY. Sell mode prices quest items at 0 and
			// hides Sell for any item worth 0.
			if(tradeMode == DialogOption.CMD_TRADE_MODE_BUY) {	
				elemTradeValue.setLabelText("" + ii.getGoldValue(GOLD_FACTOR_BUY));
				
				btnBuy.show(false);
				btnSell.hide(false);
			} else if(tradeMode == DialogOption.CMD_TRADE_MODE_SELL) {
				int goldAmount = ii.getGoldValue(GOLD_FACTOR_SELL);
				if(ii.def.questId != null) {
					goldAmount = 0;
				}
				
				elemTradeValue.setLabelText("" + goldAmount);
				
				btnBuy.hide(false);
				if(goldAmount == 0) {
					btnSell.hide(false);
				} else {
					btnSell.show(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the shop stock from the NPC's merchant loot definition on every call, then starts
	/// in buy mode.
	/// </summary>
	public void initTrade(GameActorNpc actorNpc) {
		currentNpc = actorNpc;
		shopInventory.clear();
		setInventory(shopInventory);
		
		LootDef def = LootDefMgr.getLootDef(actorNpc.merchantLootDefId);
		List<string> listItems = def.generateLootItemDefs();
		foreach(string itemDefId in listItems) {
			shopInventory.addItemInstance(ItemDefMgr.getItemDef(itemDefId));
		}
		
		setMode(DialogOption.CMD_TRADE_MODE_BUY);
	}
	
	/// <summary>
	/// Resets isDone, clears the selection and hides both trade buttons until onSelect shows one.
	/// </summary>
	public void setMode(string tradeMode) {
		this.tradeMode = tradeMode;
		isDone = false;
		
		myContainer.clearSelection();
		btnBuy.hide(true);
		btnSell.hide(true);
	}
	
	public override float getGoldFactor() {
		if(tradeMode == DialogOption.CMD_TRADE_MODE_BUY) {
			return GOLD_FACTOR_BUY;
		} else {
			return GOLD_FACTOR_SELL;
		}
	}
	
	/// <summary>
	/// Remembers the selected index and the list position, then pays the player, unequips the item
	/// and removes it. If the old index still exists after the rebuild, it is reselected and the
	/// list is put back at its saved position; otherwise nothing is selected.
	/// </summary>
	public void onSellConfirm(ItemInstance item) {
		int selectionIndex = myContainer.getSelectionIndex();
		
		Vector3 myPos = myContainer.transform.position;
		
		GameActorPlayer.instance.inventory.modifyGold(item.getGoldValue(GOLD_FACTOR_SELL));
		GameActorPlayer.instance.unequipItem(item);
		GameActorPlayer.instance.inventory.removeItemInstance(item);
		refreshContents();
		
		refreshGold();
		refreshPlayerWeight();
		
		if(myContainer.hasSelectionIndex(selectionIndex)) {
			myContainer.setSelection(-1);
			myContainer.setSelection(selectionIndex);
			myContainer.destPos = myPos;
			myContainer.transform.position = myPos;
			
			onSelect();
		} else {
			myContainer.setSelection(-1);
		}			
	}
	
	public void onBuyConfirm(ItemInstance item) {
		// Ignores items no longer in the shop.
		if(!shopInventory.containsItemInstance(item)) {
			return;
		}
		
		// consumeGold reports whether the player could pay. Only then is the full stack quantity
		// added and the shop copy removed.
		if(GameActorPlayer.instance.inventory.consumeGold(item.getGoldValue(GOLD_FACTOR_BUY))) {
			GameActorPlayer.instance.inventory.addItemInstances(item.def, item.currentQuantity);
			shopInventory.removeItemInstance(item);
			refreshContents();
			refreshGold();
			refreshPlayerWeight();			
		} else {
			MyGameMgr.getInstance().showMessage("Not enough gold");
		}
	}
	
	public override void onEvent(SimpleGUIElement elem) {
		if(elem.elemData1 == DialogOption.CMD_TRADE_MODE_BUY) {
			setInventory(shopInventory);
			setMode(DialogOption.CMD_TRADE_MODE_BUY);
			refreshContents();
		} else if(elem.elemData1 == DialogOption.CMD_TRADE_MODE_SELL) {
			setInventory(GameActorPlayer.instance.inventory);
			setMode(DialogOption.CMD_TRADE_MODE_SELL);					
			refreshContents();			
		} else if(elem.elemData1 == DialogOption.CMD_TRADE_DONE) {
			isDone = true;
		} else if(elem.elemData1 == DialogOption.CMD_BUY) {
			hideItemInfo();
			GuiConfirmDialog.instance.showConfirmDialog(this, false, "Are you sure you want to purchase?", 
				getCurrentSelection().getDataObject(), DialogOption.CMD_BUY_CONFIRM, DialogOption.CMD_TRADE_CANCEL);
		} else if(elem.elemData1 == DialogOption.CMD_BUY_CONFIRM) {
			onBuyConfirm((ItemInstance)elem.getDataObject());
		} else if(elem.elemData1 == DialogOption.CMD_SELL) {
			hideItemInfo();
			ItemInstance ii = (ItemInstance)getCurrentSelection().getDataObject();
			// Stolen items are refused unless this merchant's merchantBuyStolenItems is set.
			if(ii.isStolen && !currentNpc.merchantBuyStolenItems) {
				MyGameMgr.getInstance().showMessage("Sorry, I do not buy stolen goods.");
			} else {
				GuiConfirmDialog.instance.showConfirmDialog(this, false, "Are you sure you want to sell?", 
					getCurrentSelection().getDataObject(), DialogOption.CMD_SELL_CONFIRM, DialogOption.CMD_TRADE_CANCEL);
			}
		} else if(elem.elemData1 == DialogOption.CMD_SELL_CONFIRM) {
			onSellConfirm((ItemInstance)elem.getDataObject());
		} else if(elem.elemData1 == DialogOption.CMD_TRADE_CANCEL) {
			// Reselects the same index so onSelect shows the info and buttons that hideItemInfo
			// hid.
			int index = myContainer.getSelectionIndex();
			myContainer.clearSelection();
			myContainer.setSelection(index);
		}
	}
}
