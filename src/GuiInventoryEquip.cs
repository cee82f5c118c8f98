/*
 * Shows the player's own inventory and rebuilds the action buttons for the selected item each time
 * the selection changes. onSelect clears actionContainer and re-adds only the buttons that fit the
 * item's type and definition flags. onEvent dispatches on the clicked element's elemData1 string.
 * After equipment changes it refreshes weight, armor, the action row and the equipped highlights.
 * Dropping takes two steps: "DropItem" opens a confirm dialog that answers with "DropItemConfirm"
 * or "DropCancel". Linking reveals the action panel's target slots, and the onNewLink coroutine
 * closes them again after about one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiInventoryEquip : GuiInventory {	
	public SimpleGUIElement btnEquip;
	public SimpleGUIElement btnUnequip;
	public SimpleGUIElement btnLink;
	public SimpleGUIElement btnEnchant; 
	public SimpleGUIElement btnRead;	
	public SimpleGUIElement btnDrop;

	public SimpleGUIContainer linkContainer;
	public SimpleGUIContainer linkHideContainer;	
	
	public GuiInventoryEnhance inventoryEnhance;
	
	/// <summary>
	/// Binds the panel to the player's inventory, so inventoryToDisplay and every isEquipped check
	/// here refer to the player.
	/// </summary>
	public override void onInit() {
		setInventory(GameActorPlayer.instance.inventory);
	}
	
	/// <summary>
	/// A null selection only hides the info panel. A null data object stands for the gold bag,
	/// which gets item info but no action buttons.
	/// </summary>
	protected override void onSelect() {
		if(this.currentSelection == null) {
			hideItemInfo();
			return;
		}
		
		// On touch input the filter row is hidden once an item is selected; onNewLink shows it
		// again only in controller mode.
		if(InputHandler.inputMode == InputHandler.InputMode.TOUCH ||
			InputHandler.inputMode == InputHandler.InputMode.TOUCH_SIMULATE) {
			filterContainer.hide(false);	
		}
		
		// Removes the previous selection's buttons before this item's buttons are appended below.
		actionContainer.clearChildren(true, SimpleGUI.instance.transform);
		
		ItemInstance ii = (ItemInstance)currentSelection.getDataObject();
		
		showItemInfo(ii);
		
		playSelectSound();
		
		if(ii == null) {
			print("selected gold bag");
			hideLinkSlots();
			return;
		}
		
		print("selected item ID: " + ii.def.id);
		
		// Items with no equip slot can get only Link. Equippable items get Unequip or Equip
		// depending on their current state, plus Link and Enchant if the definition allows.
		// Example: an equipped, linkable, non-enhanceable weapon shows Unequip and Link.
		Inventory.EquipSlot slot = ItemDefMgr.getEquipSlotFromItemType(ii.def.type);
		if(slot == Inventory.EquipSlot.NONE) {
			if(ii.def.isLinkable()) {
				actionContainer.addChildElement(btnLink);
			}			
		} else {
			
			if(inventoryToDisplay.isEquipped(ii)) {
				actionContainer.addChildElement(btnUnequip);
			} else {
				actionContainer.addChildElement(btnEquip);
			}			
		
			if(ii.def.isLinkable()) {
				actionContainer.addChildElement(btnLink);
			}		
			
			if(ii.def.isEnhanceable()) {
				actionContainer.addChildElement(btnEnchant);
			}
		}
		
		// Read and Drop do not depend on the equip slot, so they can appear next to any of the
		// buttons above.
		if(ii.def.type == ItemDef.ItemType.BOOK) { 
			actionContainer.addChildElement(btnRead);
		}	
		
		
		if(ii.def.isDestroyable()) {
			actionContainer.addChildElement(btnDrop);		
		}
 		
		actionContainer.show(false);
		actionContainer.layout();
		// Link slots opened for an earlier item are closed on every selection change.
		hideLinkSlots();		
	}
	
	/// <summary>
	/// Sets each tile's highlight to whether its item is equipped; tiles with no item, such as the
	/// gold bag, keep their current highlight.
	/// </summary>
	protected void updateHilights() {
		// refresh highlights
		List<SimpleGUIElement> listSimpleObjects = myContainer.getChildren();
		foreach(SimpleObject sO in listSimpleObjects) {
			ItemInstance iiTmp = (ItemInstance)sO.getDataObject();
			if(iiTmp != null) {
				sO.setHightlight(inventoryToDisplay.isEquipped(iiTmp));
			}
		}		
	}
	
	/// <summary>
	/// Every item action reads its item from currentSelection, so these buttons need a selected
	/// tile when pressed.
	/// </summary>
	public override void onEvent(SimpleGUIElement elem) {
		if(elem.elemData1 == "EquipItem") {
			ItemInstance ii = (ItemInstance)this.currentSelection.getDataObject();
			GameActorPlayer.instance.equipItem(ii);
			// for some reason, trail renderers sometimes appear after equipping a new weapon, so here we just make sure they're all hidden
			GameUtil.hideAllTrailRenderers(GameActorPlayer.instance.getGameModel().gameObject);
			refreshPlayerWeight();
			refreshPlayerArmor();
			// onSelect swaps Equip for Unequip. updateHilights then recomputes every tile, not
			// just this one.
			onSelect();
			updateHilights();
		} else if(elem.elemData1 == "UnequipItem") {
			ItemInstance ii = (ItemInstance)this.currentSelection.getDataObject();
			GameActorPlayer.instance.unequipItem(ii);
			refreshPlayerWeight();
			refreshPlayerArmor();
			onSelect();
			
			// Only this tile's highlight is cleared; the other tiles keep theirs.
			SimpleObject so = (SimpleObject)currentSelection;
			so.setHightlight(false);			
		} else if(elem.elemData1 == "DropItem") {
			ItemInstance ii = (ItemInstance)this.currentSelection.getDataObject();
			if(ii != null) {
				if(ii.def.isDestroyable()) {
					GuiConfirmDialog.instance.showConfirmDialog(this, false, "Drop this item?", null, "DropItemConfirm", "DropCancel");
				} else {
					MyGameMgr.getInstance().showMessage("You cannot drop a quest item.");
				}
			}		
		} else if(elem.elemData1 == "DropItemConfirm") {
			// The item is unequipped and removed from the player's inventory. The list is then
			// rebuilt and the selection cleared, because the old tile no longer exists.
			ItemInstance ii = (ItemInstance)this.currentSelection.getDataObject();
			GameActorPlayer.instance.unequipItem(ii);
			GameActorPlayer.instance.inventory.removeItemInstance(ii);
			refreshContents();
			myContainer.clearSelection();
			refreshPlayerWeight();
			refreshPlayerArmor();
			
			// instantiate the item in the world
			RaycastHit hitInfo;
			Transform t = CameraMgr.instance.camMain.transform;
			Vector3 targetDest = Vector3.zero;

			// The drop point is one unit in front of the player and 1.5 units up. Example: a
			// player at (0,0,0) facing +Z drops the item at (0,1.5,1).
			targetDest = GameActorPlayer.instance.myTransform.position + GameActorPlayer.instance.myTransform.forward;
			targetDest += 1.5f * Vector3.up;				
			
			// Only the item's definition is passed to createWorldItem, not the instance.
			GameObject go = MyGameMgr.createWorldItem(ii.def, targetDest, Quaternion.identity);
			MountInfo.configureWorldIfExists(go);
			MyGameMgr.dropWorld(go);			
		} else if(elem.elemData1 == "DropCancel") {
			onSelect();
		} else if(elem.elemData1 == "LinkItem") {
			GameActorPlayer.instance.actionPanel.targetContainer.show(true);
			GameActorPlayer.instance.actionPanel.moveToShownPos();
			linkHideContainer.hide(false);
		} else if(elem.elemData1 == "Link") {
			// Runs only while the item list is enabled. It writes the selected item's definition
			// id into the clicked element's elemData2, then starts the delayed close.
			if(myContainer.isEnabled) {
				ItemInstance ii = (ItemInstance)this.currentSelection.getDataObject();
				elem.elemData2 = ii.def.id;		
				
				StartCoroutine(onNewLink(elem));
			}
		} else if(elem.elemData1 == "EnchantItem") {
			// Hands the item to the enhance panel and switches the visible GUI to the gem
			// selection screen.
			ItemInstance ii = (ItemInstance)this.currentSelection.getDataObject();	
			inventoryEnhance.configure(ii);
			SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiSelectGem");		
		} else if(elem.elemData1 == "ReadItem") {
			ItemInstance ii = (ItemInstance)this.currentSelection.getDataObject();
			// For books, the definition's data field is passed on as the journal entry id.
			GuiReadPanel.instance.setJournalEntryId(ii.def.data);
			SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiRead");
		}	
	}
	
	protected void hideLinkSlots() {
		GameActorPlayer.instance.actionPanel.targetContainer.hide(true);
		linkHideContainer.show(false);
	}
	
	/// <summary>
	/// Refreshes the player's GUI icons and waits out about one second of SimpleGUI.timeDeltaReal.
	/// It closes the link slots only if the list is still enabled, and always moves the action
	/// panel to its hidden position.
	/// </summary>
	protected IEnumerator onNewLink(SimpleGUIElement elemSelected)
	{	
		GameActorPlayer.instance.updateGuiIcons(false);
		
		float timeElapsed = 0f;
		// The loop ends once the sum passes 1.0. With steps of 0.25 the sums run 0.25, 0.5, 0.75,
		// 1.0 and 1.25, so the loop yields five times.
		while(timeElapsed <= 1.0f) {
			timeElapsed += SimpleGUI.instance.timeDeltaReal;
			yield return null;
		}
		
		if(myContainer.isEnabled) {
			GameActorPlayer.instance.actionPanel.targetContainer.hide(true);
			linkHideContainer.show(false);
			
			// show filter container
			if(InputHandler.inputMode == InputHandler.InputMode.CONTROLLER) {
				filterContainer.show(false);			
			}
		}

		GameActorPlayer.instance.actionPanel.moveToHiddenPos();
	}	
	
	/// <summary>
	/// Resets the filter to category -1, rebuilds the list and selects nothing (index -1), then
	/// shows the player model.
	/// </summary>
	public override void preShowContents(SimpleGUIContainer container) {
		print("preShowContents: Equip");
		
		configFilterTarget();
		setFilterCategory(-1);
		
		refreshContents();
		myContainer.setSelection(-1);

		MyGameMgr.getInstance().showPlayerModelGui();	
	}
	
	public override void preHideContents(SimpleGUIContainer container) {
		print("preHideContents: Equip");
		
		// The selected tile's animation is stopped before the pooled tiles are cleared and the
		// pool is reset.
		if(currentSelection != null) {
			currentSelection.stopAnimation();
			currentSelection = null;
		}
		clearAllSimpleObjects();
		myContainer.resetGuiPool(false);
		
		MyGameMgr.getInstance().hidePlayerModelGui();
	}
	
	public override void onRefreshContents() {
	}
	
	/// <summary>
	/// Waits one second of timeDeltaReal, then plays the idle animation that matches the item in
	/// the PRIMARY slot. Ranged weapons are split by attId into bow or crossbow. With no primary
	/// item, nothing plays.
	/// </summary>
	protected IEnumerator playPrimaryItemAnim() {
		float timeRemaining = 1.0f;
		while(timeRemaining > 0) {
			timeRemaining -= SimpleGUI.instance.timeDeltaReal;
			yield return null;
		}
		
		ItemInstance item = inventoryToDisplay.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		ManualAnimator manualAnim = GameActorPlayer.instance.getGameModelEquip().GetComponent<ManualAnimator>();
		if(item != null) {
			if(item.def.type == ItemDef.ItemType.WEAPON_MELEE) {
				manualAnim.playOnce(GameModel.ANIM_IDLE_MELEE);
			} else if(item.def.type == ItemDef.ItemType.WEAPON_RANGE) {
				if(item.def.attId == Attribute.AttributeId.BOW) {
					manualAnim.playOnce(GameModel.ANIM_IDLE_BOW);
				} else {        
					manualAnim.playOnce(GameModel.ANIM_IDLE_CROSSBOW);
				}
			} else if(item.def.type == ItemDef.ItemType.WEAPON_MAGIC) {
				manualAnim.playOnce(GameModel.ANIM_IDLE_MAGIC);
			} else if(item.def.type == ItemDef.ItemType.SHIELD) {
				manualAnim.playOnce(GameModel.ANIM_BLOCK_READY);
			}		
		}
	}
}
