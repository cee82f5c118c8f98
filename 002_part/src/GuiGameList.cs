using UnityEngine;

/// <summary>
/// Saved-game list that greys the load button when the selected entry carries no elemData2.
/// </summary>
public class GuiGameList : SimpleEventHandler, ContainerListener {

    public SimpleText txtInfo;
	public SimpleGUIElement elemLoadButton;

	protected SimpleGUIElement currentSelection;
	protected SimpleGUIContainer myContainer;
	
	void Awake() {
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

	/// <summary>
	/// Recolours the load button after the contents are shown, since the selection can outlive a
	/// hide and show.
	/// </summary>
	public void postShowContents(SimpleGUIContainer container) {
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

	/// <summary>
	/// A null selection clears the info text and greys the load button.
	/// </summary>
	protected virtual void onSelect() {
		if (currentSelection != null) {
			print("onSelect: " + currentSelection.gameObject.name);
			txtInfo.setText(string.Empty);
			if (currentSelection.elemData2 == null) {
				elemLoadButton.getTextElement().setTextColor(Color.gray);
			} else {
				elemLoadButton.getTextElement().setTextColor(Color.white);
			}
			myContainer.setActiveChild(currentSelection, false);
		} else {
			print("onSelect: null");
			txtInfo.setText(string.Empty);
			elemLoadButton.getTextElement().setTextColor(Color.gray);
		}
	}

	public SimpleGUIElement getCurrentSelection() {
		return currentSelection;
	}

	public void refreshDisplay() {
		myContainer.layout();
	}

	public override void onEvent(SimpleGUIElement elem) {
	}

}
