/*
 * Displays an Inventory as a grid of 3D item models in a SimpleGUIContainer and handles selection,
 * filtering, quantity labels and a hover tooltip; subclasses extend it through onInit, onSelect,
 * onRefreshContents, getGoldFactor and getGoldToShow. The container reuses pooled SimpleObject
 * elements: refreshContents clears and resets the pool, adds a moneybag entry when gold is shown,
 * then fills one element per displayable item matching the filter, sorting the player's own
 * inventory. A selection change animates the new element, restores the old one's label and closes
 * the confirm dialog. Hiding returns every model to ObjectPoolMgr and resets the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiInventory : SimpleEventHandler, ContainerListener, ContainerMouseListener {

    public AudioClip clipSelect;

    public static float GOLD_FACTOR_BUY = 1.0f;
    /// <summary>
    /// The factor that getGoldFactor returns is passed to getBasicItemInfo; this class returns the
    /// sell factor.
    /// </summary>
    public static float GOLD_FACTOR_SELL = 0.10f;

    public static string PREFAB_MONEYBAG = "itemsGui/Moneybag";

    public bool showGold = true;

    public SimpleText txtBasicItemInfo;
    public SimpleText txtBasicItemInfo2;
    public SimpleGUIContainer filterContainer;
    public SimpleGUIContainer actionContainer;
    public SimpleGUIElement elemGold;
    public SimpleGUIElement elemPlayerWeight;
    public SimpleGUIElement elemPlayerArmor;
    public SimpleGUIElement elemHoverInfo;

    protected SimpleGUIElement currentSelection;
    protected SimpleGUIContainer myContainer;

    protected int nextObjectIndex = 0;

    protected Inventory inventoryToDisplay;
    /// <summary>
    /// A value of -1 shows every item; otherwise filterIsType decides whether the value is cast to
    /// ItemType or to ItemCategory.
    /// </summary>
    protected int filterCategory = 0;
    protected bool filterIsType = false;

    /// <summary>
    /// Used only inside updateItemLabel and nulled afterwards, so it keeps no item referenced
    /// between calls.
    /// </summary>
    private ItemInstance itemScratch;

    void Start() {
        myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
        if (myContainer != null) {
            myContainer.setContainerListener(this);
            myContainer.setContainerMouseListener(this);
        }
        // An AudioSource is added when missing, so playSelectSound always has one to play through.
        if (audio == null) {
            gameObject.AddComponent<AudioSource>();
        }
        audio.playOnAwake = false;
        onInit();
    }

    protected void playSelectSound() {
        audio.clip = clipSelect;
        audio.Play();
    }

    public virtual void onInit() {
    }

    public virtual float getGoldFactor() {
        return GOLD_FACTOR_SELL;
    }

    public void setInventory(Inventory inv) {
        inventoryToDisplay = inv;
    }

    public void setFilterCategory(int cat) {
        setFilterCategory(cat, false);
    }

    public void setFilterCategory(int cat, bool isType) {
        filterCategory = cat;
        filterIsType = isType;
        // A filter change starts with nothing selected; the new filter takes effect on the next
        // refreshContents, which this method does not call.
        myContainer.clearSelection();
    }

    public void selectionChanged(SimpleGUIContainer container) {
        print("GuiInventory " + gameObject.name + " selection changed to index: " + myContainer.getSelectionIndex());
        SimpleGUIElement newSel = container.getSelection();
        // When the selection becomes empty, the old element stops animating and gets its quantity
        // label back.
        if (newSel == null) {
            if (currentSelection != null) {
                currentSelection.stopAnimation();
				updateItemLabel(currentSelection);
                currentSelection = null;
            }
        } else {
            if (newSel != currentSelection) {
                if (currentSelection != null) {
                    currentSelection.stopAnimation();
					updateItemLabel(currentSelection);
                }
                // The newly selected element gets a scale and spin animation, and its quantity
                // label is cleared while it stays selected.
                newSel.animateScale(TransformAnimator.TransformOp.Animate, 1.4f*Vector3.one, Vector3.one, 0f, 0.5f);
                newSel.animateRotation(Vector3.up, 90f, 0f, -1, false);
				clearItemLabel(newSel);
            }
            currentSelection = newSel;
        }
        // Any selection change closes an open confirm dialog.
        if (GuiConfirmDialog.instance.isDialogEnabled()) {
            GuiConfirmDialog.instance.hide();
		}
        onSelect();
	}

	protected virtual void onSelect() {
	}

	/// <summary>
	/// Matches by data object reference and returns the child-list position, or -1 when no element
	/// holds the item.
	/// </summary>
	public int getItemIndex(ItemInstance item) {
		List<SimpleGUIElement> guiElements = myContainer.getChildren();
		int counter = 0;
		foreach(SimpleGUIElement elem in guiElements) {
			if (elem.getDataObject() == item) {
				return counter;
			}
			counter++;
		}
		return -1;
	}

    public SimpleGUIElement getCurrentSelection() {
        return currentSelection;
    }

    protected void configFilterTarget() {
        if (filterContainer != null) {
            BtnInventoryFilter[] myFilters = filterContainer.GetComponentsInChildren<BtnInventoryFilter>();
            for (int i=0; i<myFilters.Length; i++) {
                myFilters[i].guiInventoryToFilter = this;
            }
        }
    }

    protected void updateActiveFilterElement() {
        if (filterContainer != null) {
            SimpleGUIElement[] elements = filterContainer.GetComponentsInChildren<SimpleGUIElement>();
            for (int i = 0; i < elements.Length; i++) {
                // Filter buttons carry their category in elemInt, so with the filter at -1 only a
                // button whose elemInt is -1 is marked active.
                if (elements[i].elemInt == filterCategory) {
                    filterContainer.setActiveChild(elements[i], false);
                }
            }
        }
    }

    public virtual void preShowContents(SimpleGUIContainer container) {
        configFilterTarget();
        if (filterContainer != null) {
            filterContainer.show(false);
        }
        // Each opening resets to the unfiltered view with no selection before the grid is rebuilt.
        setFilterCategory(-1);
        refreshContents();
    }

    public virtual void preHideContents(SimpleGUIContainer container) {
        if (currentSelection != null) {
            currentSelection.stopAnimation();
            currentSelection = null;
        }
        clearAllSimpleObjects();
        myContainer.resetGuiPool(false);
    }

    /// <summary>
    /// Equipped items sort first: the method returns 1 whenever the second item is equipped and -1
    /// when only the first is; otherwise it orders by def id.
    /// </summary>
    public static int CompareItems(ItemInstance itemInstance1, ItemInstance itemInstance2)
    {
       if (GameActorPlayer.instance.inventory.isEquipped(itemInstance2)) return 1;
       if (GameActorPlayer.instance.inventory.isEquipped(itemInstance1)) return -1;

       return itemInstance1.def.id.CompareTo(itemInstance2.def.id);
    }

    public virtual void onRefreshContents() {

    }

    public void refreshContents() {
        reset();
        // The moneybag has no data object, so label and hover code treat it as no item; its
        // containerOrder of -1 sits below every item's order, which counts up from 0.
        if (showGold && inventoryToDisplay.getGold() > 0) {
            SimpleObject gold = getNextSimpleObject();
            gold.setDataObject(null);
            gold.setObject(ObjectPoolMgr.instance.retrieveAutoObject(PREFAB_MONEYBAG));
            gold.containerOrder = -1;
            gold.useAutoLayout = true;
			gold.stopAnimation();
		}
        refreshGold();
        refreshPlayerWeight();
		refreshPlayerArmor();

        if (filterContainer != null) {
            if (InputHandler.inputMode == InputHandler.InputMode.CONTROLLER) {
                filterContainer.tag = gameObject.tag;
            }
            filterContainer.show(false);
            updateActiveFilterElement();
        }
        List<ItemInstance> itemsToDisplay = null;
        // The filter value selects the source list: all items, items of one type, or items of one
        // category.
        if (filterCategory < 0) {
            itemsToDisplay = inventoryToDisplay.getAllItems();
        } else if (filterIsType) {
            itemsToDisplay = inventoryToDisplay.getItemsByType((ItemDef.ItemType)filterCategory);
        } else {
            itemsToDisplay = inventoryToDisplay.getItemsByCategory((ItemDef.ItemCategory)filterCategory);
        }

        // Only the player's own inventory is sorted; other inventories keep the order their getter
        // returns.
        if (GameActorPlayer.instance.inventory == inventoryToDisplay) {
            Util.InsertionSort<ItemInstance>(itemsToDisplay, CompareItems);
        }

        int counter = 0;
        foreach (ItemInstance i in itemsToDisplay) {
            // Items without a GUI prefab are skipped and use no counter, so orders stay
            // contiguous: for items A, B (no prefab) and C, A gets 0 and C gets 1.
            if (i.hasGuiPrefab()) {
                SimpleObject guiObject = getNextSimpleObject();
                guiObject.setDataObject(i);
                updateItemLabel(guiObject);
				if (i.def.isWeapon()) {
                	guiObject.setDefaultRotation(new Vector3(0f, 0f, -45f));
				} else {
					guiObject.setDefaultRotation(Vector3.zero);
				}
                guiObject.setObject(i.getGuiPrefab());
                guiObject.show(true);
                guiObject.containerOrder = counter;
                guiObject.useAutoLayout = true;
				guiObject.stopAnimation();
                // Equipped items are highlighted, and every other element has its highlight turned
                // off, because pooled elements may still carry an earlier state.
                if (inventoryToDisplay.isEquipped(i)) {
                    guiObject.setHightlight(true);
                } else {
                    guiObject.setHightlight(false);
                }
                counter++;
            }
        }
        myContainer.layout();
        onRefreshContents();
    }

	protected void updateItemLabel(SimpleGUIElement elem) {
		itemScratch = (ItemInstance)elem.getDataObject();
		if (itemScratch == null) {
			elem.setLabelText(string.Empty);
		} else if (itemScratch.currentQuantity <= 1) {
			elem.setLabelText(string.Empty);
		} else {
			elem.setLabelText(itemScratch.currentQuantity.ToString());
		}
		itemScratch = null;
	}

	protected void clearItemLabel(SimpleGUIElement elem) {
		elem.setLabelText(string.Empty);
	}

    protected SimpleObject getNextSimpleObject() {
        return (SimpleObject)myContainer.getGuiPoolElement();
    }

    protected void clearSimpleObject(SimpleObject simpleObj) {
        // The model is returned to ObjectPoolMgr before the element lets go of it.
        if (simpleObj.myObject != null) {
            ObjectPoolMgr.instance.returnObject(simpleObj.myObject);
        }
        simpleObj.setObject(null);
        simpleObj.setDataObject(null);
		simpleObj.setLabelText(string.Empty);
    }

    /// <summary>
    /// Walks the container's entire GUI object pool, not only the children currently laid out.
    /// </summary>
    public void clearAllSimpleObjects() {
        List<ObjectPoolEntry> gameObjPool = myContainer.getGuiObjectPool();
        foreach (ObjectPoolEntry objEntry in gameObjPool) {
            SimpleObject simpleObj = objEntry.obj.GetComponent<SimpleObject>();
            clearSimpleObject(simpleObj);
        }
    }

    public void reset() {
        clearAllSimpleObjects();
        myContainer.resetGuiPool();
    }

    public void showItemInfo(ItemInstance item) {
        if (item == null) {
            txtBasicItemInfo.setText(string.Empty);
        } else {
            // The gold figure in the info text uses getGoldFactor, so a subclass changes the price
            // shown by overriding that method.
            txtBasicItemInfo.setText(item.getBasicItemInfo(getGoldFactor()) + item.getOtherItemInfo());
        }
        txtBasicItemInfo.show(false);
    }

    protected void refreshGold() {
        if (elemGold != null) {
            elemGold.getTextElement().setText(string.Empty + getGoldToShow());
            elemGold.show(false);
        }
    }

    protected virtual int getGoldToShow() {
        return GameActorPlayer.instance.inventory.getGold();
    }

    protected void refreshPlayerArmor() {
        if (elemPlayerArmor != null) {
            elemPlayerArmor.getTextElement().setText("Armor: " + GameActorPlayer.instance.getPassiveArmorRating());
            elemPlayerArmor.show(false);
        }
    }

    protected void refreshPlayerWeight() {
        if (elemPlayerWeight != null) {
            elemPlayerWeight.getTextElement().setText("Weight: " + GameActorPlayer.instance.inventory.getTotalWeight() + "/" + GameActorPlayer.instance.getMaxWeight());
            elemPlayerWeight.show(false);
        }
    }

    public virtual void hideItemInfo() {
        txtBasicItemInfo.setText(string.Empty);
        txtBasicItemInfo2.setText(string.Empty);
        if (actionContainer != null) {
            actionContainer.clearChildren(true, SimpleGUI.instance.transform);
        }
        if (filterContainer != null) {
            filterContainer.show(false);
        }
    }

    public override void onEvent(SimpleGUIElement elem) {
    }

    public virtual void postShowContents(SimpleGUIContainer container) {
    }

    public void mouseEnter(SimpleGUIContainer container) {
    }

    public void mouseLeave(SimpleGUIContainer container) {
        if (elemHoverInfo != null) elemHoverInfo.hide(true);
    }

    public void mouseHover(SimpleGUIContainer container) {
        if (elemHoverInfo == null) return;
        // Only an element that holds an item shows the tooltip; empty space and the moneybag hide
        // it.
        SimpleGUIElement elemHovered = container.getElementAtScreenPos(Input.mousePosition);
        if (elemHovered != null) {
            ItemInstance item = (ItemInstance)elemHovered.getDataObject();
            if (item != null) {
                elemHoverInfo.setPositionScreenAbsolute(Input.mousePosition);
                elemHoverInfo.setLabelText(item.def.name);
                ((SimpleQuad)elemHoverInfo).scaleToLabelSize();
                // The tooltip is shown only when it is hidden; while it is already visible, only
                // its position and text change.
                if (!elemHoverInfo.isEnabled) {
                    elemHoverInfo.show(true);
                }
                return;
            }
        }
        elemHoverInfo.hide(true);
    }

    /// <summary>
    /// Clears the removed element and returns it to the pool, then moves every later element left
    /// by the gap between the removed element and its next neighbour. With x positions 0, 2 and 4,
    /// removing 2 gives an offset of 4 - 2 = 2, so the last element moves to 2. This assumes even
    /// spacing.
    /// </summary>
    protected void removeElement(SimpleGUIElement elemToRemove) {
        List<SimpleGUIElement> containerElements = myContainer.getChildren();
        bool shouldShift = false;
        float elemPos = 0f;
        float elemOffset = 0f;
        bool calcElemOffset = false;
        foreach (SimpleGUIElement elem in containerElements) {
            if (elem == elemToRemove) {
                shouldShift = true;
                elemPos = elem.transform.position.x;
                SimpleObject elemSimple = (SimpleObject)elem;
                clearSimpleObject(elemSimple);
                ObjectPoolMgr.instance.returnObject(elemSimple.gameObject);
            } else if (shouldShift) { 
                if (!calcElemOffset) {
                    calcElemOffset = true;
                    elemOffset = elem.transform.position.x - elemPos;
                }
                elem.transform.position = new Vector3(elem.transform.position.x - elemOffset, elem.transform.position.y, elem.transform.position.z);
                elem.calcScreenRect();
            }
        }
        // The element is removed from the list after the loop, because removing it inside the
        // foreach would break the enumeration.
        containerElements.Remove(elemToRemove);
    }

}
