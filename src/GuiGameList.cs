/*
 * Lists save slots in a GUI container and loads the chosen one. As the container's listener, it
 * refills each row's save name before the list shows and tracks the selection. It greys the load
 * button's text whenever the selected row has no save. On an event, it records the selected row's
 * index as the active slot and loads that row's save.
 */
using UnityEngine;

public class GuiGameList : SimpleEventHandler, ContainerListener {

    public SimpleText txtInfo;
	public SimpleGUIElement elemLoadButton;

	protected SimpleGUIElement currentSelection;
	protected SimpleGUIContainer myContainer;
	
	void Awake() {
		// Listener callbacks arrive only if a SimpleGUIContainer sits on the same object.
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if (myContainer != null) {
			myContainer.setContainerListener(this);
		}
	}

	public void preShowContents(SimpleGUIContainer container) {
		refreshDisplay();
	}

	public void mouseHover(SimpleGUIContainer container) {
	}

	public void postShowContents(SimpleGUIContainer container) {
		// Reapplies the button color after showing, because refreshDisplay ran just before and may
		// have changed the held row's save name.
		if (currentSelection != null) {
			if (currentSelection.elemData2 == null) {
				elemLoadButton.getTextElement().setTextColor(Color.gray);
			} else {
				elemLoadButton.getTextElement().setTextColor(Color.white);
			}
		}
	}

	public void preHideContents(SimpleGUIContainer container) {
	}


	public void selectionChanged(SimpleGUIContainer container) {
		print("load game list selection changed");
		currentSelection = container.getSelection();
		onSelect();
	}

	protected virtual void onSelect() {
		if (currentSelection != null) {
			print("onSelect: " + currentSelection.gameObject.name);
			txtInfo.setText(string.Empty);
			if (currentSelection.elemData2 == null) {
				elemLoadButton.getTextElement().setTextColor(Color.gray);
			} else {
				elemLoadButton.getTextElement().setTextColor(Color.white);
			}
			// Marks the selected row as the container's active child.
			myContainer.setActiveChild(currentSelection, false);
		} else {
			print("onSelect: null");
			// With nothing selected, the load button stays grey.
			txtInfo.setText(string.Empty);
			elemLoadButton.getTextElement().setTextColor(Color.gray);
		}
	}

	public SimpleGUIElement getCurrentSelection() {
		return currentSelection;
	}

	// each row (in list order) carries its slot's newest save, null for an empty slot
	public void refreshDisplay() {
		myContainer.layout();
		for (int i = 0; i < myContainer.getChildren().Count; i++) {
			myContainer.getChildren()[i].elemData2 = FileMgr.getNewestSaveGameFilename(i);
		}
	}

	// Load: a row with a save makes its slot the active one and loads that file
	public override void onEvent(SimpleGUIElement elem) {
		if (currentSelection != null && currentSelection.elemData2 != null) {
			// The row's list index equals its slot number, because refreshDisplay fills row i from
			// slot i.
			GameConfig.activeSlotIndex = myContainer.getChildren().IndexOf(currentSelection);
			GameState.loadGame(currentSelection.elemData2);
		}
	}

}
