/*
 * Any event on this handler makes the linked inventory rebuild its contents.
 */
using UnityEngine;

public class BtnRefreshInventory : SimpleEventHandler {
	public GuiInventory inventoryToRefresh;
	
	
	void Awake(){

	}
	
	public override void onEvent(SimpleGUIElement elem){
		inventoryToRefresh.refreshContents();
	}

}
