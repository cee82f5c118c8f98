/*
 * Special shop whose stock comes from the "IAP" loot definition and is rebuilt each time it opens.
 * A purchase grants the item's use effects. An effect id that names an item definition adds
 * effectLevel copies of that item; any other id activates a game effect at that level. Afterwards
 * the game is saved to the active slot. In the editor, CMD_BUY opens the usual confirm dialog,
 * whose confirm event leads to onBuyConfirm.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiInventoryTradeSpecial : GuiInventory {
	public static GuiInventoryTradeSpecial instance = null;
	
	public SimpleGUIElement btnBuy;
	
	public Inventory shopInventory;
	public SimpleGUIElement elemTradeValue;
	
	public static string[] products = {
		"iap_gold2",
		"iap_gold3",
		"iap_talent1",
		"iap_xp_potion",
		"iap_xp_potion_stack",
		"iap_restore_potion_stack",
		"iap_gem_pack"
	};
	
	/// <summary>
	/// Binds shopInventory in Awake, so the panel has an inventory before the first show.
	/// </summary>
	void Awake() {
		instance = this;
		
		setInventory(shopInventory);
	}	
	
	public override void hideItemInfo() {	
		txtBasicItemInfo.setText(string.Empty);		
		txtBasicItemInfo2.setText(string.Empty);
		elemTradeValue.hide(false);
		
		btnBuy.hide(false);
	}

	/// <summary>
	/// Every tile is treated as an item. The text is the item name followed by each use effect's
	/// description on its own line.
	/// </summary>
	protected override void onSelect() {	
		print("selection changed");
		GuiConfirmDialog.instance.hide();
		
		if(this.currentSelection == null) {
			hideItemInfo();
			return;
		}
		
		ItemInstance ii = (ItemInstance)currentSelection.getDataObject();
		
			print("selected item ID: " + ii.def.id);
			
			btnBuy.show(false);
			
			string itemText = ii.def.name;
			if(ii.def.hasUseEffects()) {
				foreach(UseEffect ue in ii.def.useEffects) {
					itemText += "\n" + ue.getDesc();
				}
			}
			txtBasicItemInfo.setText(itemText);
			txtBasicItemInfo.show(false);
	}
	
	public void init() {
		shopInventory.clear();
		setInventory(shopInventory);
		
		LootDef def = LootDefMgr.getLootDef("IAP");
		List<string> listItems = def.generateLootItemDefs();
		foreach(string itemDefId in listItems) {
			shopInventory.addItemInstance(ItemDefMgr.getItemDef(itemDefId));
		}
	}
	
	// the shop is filled each time it opens
	public override void preShowContents(SimpleGUIContainer container) {
		init();
		base.preShowContents(container);
	}
	
	/// <summary>
	/// Linear search over the tiles for the first item whose definition id equals itemId. If none
	/// matches, nothing happens.
	/// </summary>
	public void onBuyConfirm(string itemId) {
		List<SimpleGUIElement> children = myContainer.getChildren();
		foreach(SimpleGUIElement elem in children) {
			if(elem is SimpleObject) { 
				ItemInstance ii = (ItemInstance)elem.getDataObject();
				if(ii.def.id == itemId) {
					onBuyConfirm(ii);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Items without use effects return before any message, refresh or save.
	/// </summary>
	protected void onBuyConfirm(ItemInstance item) {
		int selectionIndex = myContainer.getSelectionIndex();
			
		if(item.def.hasUseEffects()) {
			foreach(UseEffect ue in item.def.useEffects) {
				ItemDef def = ItemDefMgr.getItemDef(ue.effectId);
				if(def != null) {
					GameActorPlayer.instance.inventory.addItemInstances(def, ue.effectLevel);
				} else {
					GameEffect ge = GameEffect.createGameEffectInstance(EffectDefMgr.getEffectDef(ue.effectId));
					ge.effectLevel = ue.effectLevel;
					ge.onActivate();
				}	
			}
		} else {
			print("invalid IAP item definition");
			return;
		}
		
		string buyText = "Purchase successful: \n" + item.def.name;
		// Stacks append the count, e.g. a quantity of 5 adds "(5)".
		if(item.currentQuantity > 1) {
			buyText += "(" + item.currentQuantity + ")";
		}
		
		MyGameMgr.getInstance().showMessage(buyText, 3f);
		
		myContainer.setSelection(selectionIndex);
		refreshGold();
		refreshPlayerWeight();
		btnBuy.show(true);
		
		// save the game after purchase
		GameState.saveGame(GameConfig.activeSlotIndex);
	}
	
	public void initProducts()
    {
    }
	
	/// <summary>
	/// CMD_TRADE_DONE returns to the inventory tab.
	/// </summary>
	public override void onEvent(SimpleGUIElement elem) {
		if(elem.elemData1 == DialogOption.CMD_TRADE_DONE) {
			SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiInventory");
		} else if(elem.elemData1 == DialogOption.CMD_BUY) {
			MyGameMgr.getInstance().showMessage("Please Wait . . .");
			
			if(Application.isEditor) {
				GuiConfirmDialog.instance.showConfirmDialog(this, false, "Are you sure you want to purchase?", 
					getCurrentSelection().getDataObject(), DialogOption.CMD_BUY_CONFIRM, DialogOption.CMD_TRADE_CANCEL);
			} else {
				ItemInstance newItem = (ItemInstance)getCurrentSelection().getDataObject();
			}
			btnBuy.hide(true);
		} else if(elem.elemData1 == DialogOption.CMD_BUY_CONFIRM) {
			onBuyConfirm((ItemInstance)elem.getDataObject());
		}
	}
}
