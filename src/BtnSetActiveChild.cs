using UnityEngine;

[AddComponentMenu("SimpleGUI/BtnSetActiveChild")]
public class BtnSetActiveChild : SimpleEventHandler {
	//If specified, this child will be make the active child of the parent of this element.
	public SimpleGUIElement elemChildOptional;
	public bool triggerSelect;
	
	void Awake(){

	}
	
	public override void onEvent(SimpleGUIElement elem){
		// With no optional child set, the element that fired the event becomes its parent's active
		// child.
		SimpleGUIElement target = elem;
		if (elemChildOptional != null){
			target = elemChildOptional;
		}
		
		// Nothing happens when the target has no parent or the parent isn't a container.
		if (target.getParent() != null){
			if (target.getParent().isContainer()){
				SimpleGUIContainer cont = (SimpleGUIContainer)target.getParent();
				cont.setActiveChild(target, triggerSelect);
			}
		}
	}
}
