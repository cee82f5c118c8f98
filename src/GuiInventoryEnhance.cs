/*
 * Inventory screen for applying gems to one target item. configure fills a separate gem inventory
 * with copies of the player's gems, shows a spinning model of the target with its info, and points
 * the grid at the gems. Selecting a gem shows its name, quantity and effects, and places OK under
 * the target model. onRefreshContents redraws the target's info and enhancements after each grid
 * rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiInventoryEnhance : GuiInventory {

    public Inventory gemInventory;

    public SimpleText txtTargetInfo;
    public SimpleText txtGemName;
    public SimpleText txtGemInfo;

    public SimpleGUIElement btnOK;
    public SimpleObject itemObject;

    public EnhancementPanel enhancementPanel;

    protected ItemInstance itemTarget;

    public override void hideItemInfo() {
        txtGemInfo.setText(string.Empty);
        txtGemName.setText(string.Empty);
        btnOK.hide(false);
    }

    protected override void onSelect() {
        // With no gem selected, the gem text and the OK button are hidden.
        if (currentSelection == null) {
            hideItemInfo();
            return;
        }
        ItemInstance gem = (ItemInstance)currentSelection.getDataObject();
        print("selected item ID: " + gem.def.id);
        txtGemName.show(false);
        txtGemName.setText(gem.def.name);
        txtGemInfo.show(false);
        string result = string.Empty;
        // Quantity is listed only for stacks larger than one.
        if (gem.currentQuantity > 1) {
            result += "Quantity: " + gem.currentQuantity + "\n";
        }
        result += gem.getOtherItemInfo("\n", "\n");
        txtGemInfo.setText(result);
        // OK moves to the target model's horizontal center and keeps its own height.
        btnOK.setPositionScreenAbsolute(new Vector2(itemObject.r.getCenter().x, btnOK.r.getCenter().y));
        btnOK.show(false);

    }

    /// <summary>
    /// configure does not rebuild the grid; the gems appear on the next refreshContents, for
    /// example when the container shows, since preShowContents calls it.
    /// </summary>
    public void configure(ItemInstance itemTarget) {
        this.itemTarget = itemTarget;
        // Clearing first keeps repeated calls from piling gem counts on top of earlier copies.
        gemInventory.clear();
        List<ItemInstance> gems = GameActorPlayer.instance.inventory.getItemsByType(ItemDef.ItemType.GEM);
        foreach(ItemInstance gem in gems) {
            gemInventory.addItemInstances(gem.def, gem.currentQuantity);
        }
        // The previous target's model goes back to the pool before the new one is fetched.
        if (itemObject.myObject != null) {
            ObjectPoolMgr.instance.returnObject(itemObject.myObject);
        }
        itemObject.setObject(null);
		if (itemTarget.def.isWeapon()) {
        	itemObject.setDefaultRotation(new Vector3(0f, 0f, -45f));
		} else {
			itemObject.setDefaultRotation(Vector3.zero);
		}
		itemObject.stopAnimation();
        itemObject.setObject(ObjectPoolMgr.instance.retrieveAutoObject(ItemDefMgr.RESOURCE_GUI_BASE + itemTarget.def.guiPrefabName));
        itemObject.animateRotation(Vector3.up, 90f, 0f, -1, false);

        showItemInfo(itemTarget);
        setInventory(gemInventory);
    }

    public override void onRefreshContents() {
        showItemInfo(itemTarget);
        enhancementPanel.showEnhancements(itemTarget);
    }

    /// <summary>
    /// OK gives the target the selected gem's enhancement and uses up one of the player's gems;
    /// the grid is rebuilt (showing the target again) with no selection, so OK hides until a gem is
    /// picked. A refusal leaves the gem and shows why.
    /// </summary>
    public override void onEvent(SimpleGUIElement elem) {
        if (elem == btnOK) {
            ItemInstance gem = (ItemInstance)currentSelection.getDataObject();
            string errorCode;
            if (itemTarget.addEnhancement(new ItemEnhancement(gem.def.enhancement, 1), out errorCode)) {
                // The player's gem is found by def id and consumed, and then the grid's copy is
                // consumed as well, which keeps both counts in step.
                GameActorPlayer.instance.inventory.consumeItemInstance(GameActorPlayer.instance.inventory.findItembyId(gem.def.id));
                gemInventory.consumeItemInstance(gem);
                refreshContents();
                myContainer.clearSelection();
            } else {
                MyGameMgr.getInstance().showMessage(errorCode);
            }
        }
    }


}
