/*
 * Shows a loot inventory and moves its gold and items into the player's inventory. configure sets
 * the title, the optional pickpocket target and whether taken items are marked stolen. "TakeItem"
 * moves the selected entry and "TakeAll" moves everything eligible. Both first roll detection
 * through checkPickpocketDetected, and both close the panel when caught or when the loot is empty.
 * Items are copied unit by unit with their enhancements, and then the source instance is removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiInventoryLoot : GuiInventory {
	public static GuiInventoryLoot instance = null;
	public SimpleQuad backgroundQuad;
	public SimpleText txtTitle;
	
	public bool itemsTakenAreStolen;
	
	public AudioClip clipCoins;
	
	protected GameActor pickPocketTarget;
	
	/// <summary>
	/// Publishes this object as the static instance and adds an AudioSource if the GameObject has
	/// none.
	/// </summary>
	void Awake() {
		instance = this;		
		if(this.audio == null) {
			this.gameObject.AddComponent(typeof(AudioSource));
		} 		
	}
	
	public override void onInit() {
		
	}
	
	public void configure(string title, GameActor pickPocketTarget, bool itemsTakenAreStolen) {		
		this.pickPocketTarget = pickPocketTarget;
		this.itemsTakenAreStolen = itemsTakenAreStolen;
		
		txtTitle.setText(title);
	}
	
	/// <summary>
	/// Clears both info lines and hides the action row. Unlike the equip panel, the buttons here
	/// are not rebuilt per selection.
	/// </summary>
	public override void hideItemInfo() {	
		txtBasicItemInfo.setText(string.Empty);		
		txtBasicItemInfo2.setText(string.Empty);
		actionContainer.hide(false);
	}
	
	protected override void onSelect() {
		if(this.currentSelection == null) {
			hideItemInfo();
			return;
		}
		
		playSelectSound();		
		
		ItemInstance ii = (ItemInstance)currentSelection.getDataObject();

		if(ii == null) {
			// The gold bag shows only the loot's gold total, e.g. "250 Gold".
			txtBasicItemInfo.setText(inventoryToDisplay.getGold() + " Gold");
			txtBasicItemInfo.show(false);
		} else {
			showItemInfo(ii);
		}
		
		actionContainer.show(false);
		actionContainer.layout();
	}
	
	public void playCoinsSound() {
		SoundPoolMgr.instance.playClip(gameObject, clipCoins);
	}
	
	public void playTakeSound() {
		SoundPoolMgr.instance.playClip(gameObject, MyGameMgr.getInstance().clipTake);
	}
	
	public override void onEvent(SimpleGUIElement elem) {		
		if(elem.elemData1 == "TakeItem") {
			// Taking one entry costs a single detection roll.
			if(checkPickpocketDetected(1)) {
				myContainer.setSelection(-1);
				closeLootGui();
				return;
			}
			
			ItemInstance ii = (ItemInstance)currentSelection.getDataObject();
			if(ii == null) {				
				GameActorPlayer.instance.inventory.modifyGold(inventoryToDisplay.getGold());
				inventoryToDisplay.setGold(0);
				playCoinsSound();
			} else {				
				// Each unit gets its own addItemInstance call, so a stack of 3 adds three times.
				// The stolen flag is OR-ed, so it can be set here but never cleared.
				for(int i = 0; i < ii.currentQuantity; ++i) {
					ItemInstance iiCopy = GameActorPlayer.instance.inventory.addItemInstance(ii.def);
					iiCopy.isStolen |= itemsTakenAreStolen;
					
					foreach(ItemEnhancement e in ii.listEnhancements) {
						string errorCode = null;
						// Each enhancement is recreated from its source definition and current
						// charges; the returned error code is ignored.
						iiCopy.addEnhancement(new ItemEnhancement(e.defSrc, e.currentCharges), out errorCode);
					}
				}
				inventoryToDisplay.removeItemInstance(ii);
				playTakeSound();
			}
			
			// The selection is dropped before the rebuild. Then the first remaining entry is
			// selected, or the panel closes if the loot is empty.
			currentSelection = null;
			
			refreshContents();
			if(!inventoryToDisplay.isLootEmpty()) {
				myContainer.setSelection(0);
			} else {
				myContainer.setSelection(-1);
				closeLootGui();
			}
		} else if(elem.elemData1 == "TakeAll") {
			// One roll for the gold if any, plus one per item. Example: 40 gold and 3 items give 4
			// rolls, and any hit ends the looting before anything is taken.
			int checkCounter = 0;
			
			int gold = inventoryToDisplay.getGold();
			if(gold > 0) {
				checkCounter++;
			}
			List<ItemInstance> listTake = inventoryToDisplay.getAllItems();
			checkCounter += listTake.Count;
			
			if(checkPickpocketDetected(checkCounter)) {
				myContainer.setSelection(-1);
				closeLootGui();
				return;
			}
			
			// play sound
			if(gold > 0) {
				playCoinsSound();
			} else {
				playTakeSound();
			}
			
			GameActorPlayer.instance.inventory.modifyGold(gold);
			inventoryToDisplay.setGold(0);
			
			// Only items whose hasGuiPrefab is true are moved. Others stay in the loot, so
			// isLootEmpty can remain false and the panel stays open.
			foreach(ItemInstance ii in listTake) {
				// verify that the item has an in-world representation or is a gem
				if(ii.hasGuiPrefab()) {
					checkCounter++;
					
					for(int i = 0; i < ii.currentQuantity; ++i) {
						ItemInstance iiCopy = GameActorPlayer.instance.inventory.addItemInstance(ii.def);
						iiCopy.isStolen |= itemsTakenAreStolen;
						
						foreach(ItemEnhancement e in ii.listEnhancements) {
							string errorCode = null;
							iiCopy.addEnhancement(new ItemEnhancement(e.defSrc, e.currentCharges), out errorCode);
						}
					}
					inventoryToDisplay.removeItemInstance(ii);
				}
			}
			currentSelection = null;
			refreshContents();
			if(!inventoryToDisplay.isLootEmpty()) {
				myContainer.setSelection(0);
			} else {
				myContainer.setSelection(-1);
				closeLootGui();
			}				
		} else if(elem.elemData1 == "ConfirmLootWorld") {
			// Delegates to the LootWorld carried as the element's data object.
			object o = elem.getDataObject();
			if(o != null) {
				LootWorld lootWorld = (LootWorld)o;		
				if(lootWorld != null) {
					lootWorld.takeItem();
				}	
			}
		}	
	}
	
	/// <summary>
	/// Does nothing without a pickpocket target, so ordinary looting always returns false.
	/// Otherwise it calls checkDetected up to numChecks times. The first detection by an actor on
	/// the friendly layer calls modifyReputationWithMax(-100, 299), shows a message and returns
	/// true.
	/// </summary>
	protected bool checkPickpocketDetected(int numChecks) {
		if(pickPocketTarget != null) {
			for(int i = 0; i < numChecks; ++i) {
				GameActor actorDetected = GameActorPlayer.instance.checkDetected();
				if(actorDetected != null && actorDetected.gameObject.layer == MyGameMgr.LAYER_FRIENDLY) {
					GameActorPlayer.instance.modifyReputationWithMax(-100, 299);
					MyGameMgr.getInstance().showMessage("You were caught!");
					return true;
				}
			}
		}
		return false;
	}
	
	public override void preShowContents(SimpleGUIContainer container) {
		print("preShowContents: Equip");
		
		configFilterTarget();
		setFilterCategory(-1);
		
		// Nothing is selected here; postShowContents selects the first entry once the panel is
		// visible.
		refreshContents();
		MyGameMgr.getInstance().hidePlayerModelGui();	
	}
	
	public override void preHideContents(SimpleGUIContainer container) {
		print("preHideContents: Equip");
		
		if(currentSelection != null) {
			currentSelection.stopAnimation();
			currentSelection = null;
		}
		clearAllSimpleObjects();
		myContainer.resetGuiPool(false);
	}
	
	public override void postShowContents(SimpleGUIContainer container) {
		if(!inventoryToDisplay.isLootEmpty()) {
			myContainer.setSelection(0);
		}
	}
	
	public override void onRefreshContents() {
		
	}
	
	/// <summary>
	/// Returns to the in-game GUI and unpauses the game if it is paused.
	/// </summary>
	protected void closeLootGui() {
		SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME);
		if(GameMgr.instance.isGamePaused()) {
			GameMgr.instance.unpauseGame();
		}
	}
}
