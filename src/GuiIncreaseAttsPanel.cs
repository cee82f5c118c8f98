/*
 * Lets the player spend attribute points. Each container row names an attribute in elemData1 and
 * shows its name and value. The selected row's description and the remaining points appear in two
 * text fields. Each IncreaseAtt event adds 1 to the selected attribute's base value and spends one
 * point. Once no points remain, the GUI switches to the elements tagged GuiMenuTabs and GuiStats.
 */
using UnityEngine;


public class GuiIncreaseAttsPanel : SimpleEventHandler, ContainerListener {

    public SimpleText txtAttDesc;
    public SimpleText txtPointsRemaining;

	protected SimpleGUIElement currentSelection;
	protected SimpleGUIContainer myContainer;

	void Start() {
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
		refreshValues();
	}

	public void preHideContents(SimpleGUIContainer container) {
	}

	public void selectionChanged(SimpleGUIContainer container) {
		onSelect();
	}
	
	protected void onSelect() {
		// The refresh is skipped when nothing is selected, since refreshValues reads the
		// selection's elemData1.
		if (myContainer.getSelection() == null) {
			return;
		}
		refreshValues();
	}

	protected void refreshDisplay() {
		myContainer.layout();
		// The first row is always selected before refreshValues runs, which gives that method the
		// selection it needs.
		myContainer.setSelection(0);
		refreshValues();
		myContainer.setActiveChild(myContainer.getSelection(), false);
	}

	protected void refreshValues() {
		Attribute.AttributeId attId;
		foreach(SimpleGUIElement child in myContainer.getChildren()) {
			attId = Attribute.convertAttributeId(child.elemData1);
			// The shown value is the attribute's integer value plus 10, so a value of 3 displays
			// as 13.
			child.setLabelText(Attribute.attInfo[attId].name.ToUpper() + "  " + (GameActorPlayer.instance.attMgr.getAttributeValueInt(attId) + 10));
		}
		SimpleGUIElement sel = myContainer.getSelection();
		attId = Attribute.convertAttributeId(sel.elemData1);
		txtAttDesc.setText(Attribute.attInfo[attId].desc);
		txtPointsRemaining.setText("Attribute Points:\n" + GameActorPlayer.instance.attMgr.attributePointsToSpend);
	}

	public override void onEvent(SimpleGUIElement elem) {
		if (elem.elemData1 == "IncreaseAtt") {
			if (GameActorPlayer.instance.attMgr.attributePointsToSpend > 0) {
				Attribute.AttributeId attId = Attribute.convertAttributeId(myContainer.getSelection().elemData1);
				GameActorPlayer.instance.attMgr.getAttribute(attId).modifyBase(1);
				GameActorPlayer.instance.attMgr.attributePointsToSpend--;
				refreshValues();
			}
			// This check runs after the spend and outside it, so the switch happens on the click
			// that spends the last point and also on any click made with no points left.
			if (GameActorPlayer.instance.attMgr.attributePointsToSpend <= 0) {
				SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiStats");
			}
		}
	}
}
