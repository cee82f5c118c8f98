using UnityEngine;

public class BtnInventoryFilter : SimpleEventHandler
{
	public GuiInventory guiInventoryToFilter;
	public int iconId;
	
	// on first entry, we configure the icon

	protected bool initializedIcon = false;
	
	
	// is this the button that specifies the category to show?
	// if so, we add the selected icon
	
	public override void onShowElement(SimpleGUIElement elem)
	{
		// A negative icon id means this button gets no icon.
		if (iconId < 0)
			return;
		
		// The icon is set up only on the first show, not every time the element appears.
		if (!initializedIcon)
		{
			initializedIcon = true;
			MyGameMgr.gameIconMgr.configure((SimpleGUIMesh)elem, iconId);
		}
	}
	
	
	public override void onEvent(SimpleGUIElement elem)
	{
		// The element's integer data is the category; the list must be refreshed to apply it.
		guiInventoryToFilter.setFilterCategory(elem.elemInt);
		guiInventoryToFilter.refreshContents();
	}
}
