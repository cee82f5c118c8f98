/*
 * Registers as listener of the SimpleGUIContainer on the same GameObject. Each time that container
 * finishes showing, it makes the container's first child active; the other callbacks do nothing.
 */
using UnityEngine;

public class GuiInventoryFilterPanel : SimpleEventHandler, ContainerListener {
	protected SimpleGUIContainer myContainer;
	
	void Start () {
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));	
		
		if(myContainer != null) {
			myContainer.setContainerListener(this);
		}
	}
	
	public void preShowContents(SimpleGUIContainer container){}
	
	public void mouseHover(SimpleGUIContainer container){}
	
	public void postShowContents(SimpleGUIContainer container){
		// Needs the container to have at least one child.
		myContainer.setActiveChild(container.getChildren()[0], false);
	}
	
	public void preHideContents(SimpleGUIContainer container){}
	
	public void selectionChanged(SimpleGUIContainer container){}
	
	protected void onSelect() {}	
	
	public override void onEvent(SimpleGUIElement elem) {}	
}
