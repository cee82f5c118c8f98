/*
 * Switches the GUI to show only the elements tagged "GuiCustomControls".
 */
using UnityEngine;


public class BtnCustomControls : SimpleEventHandler
{
	public override void onEvent(SimpleGUIElement elem)
	{
		SimpleGUI.instance.showOnlyElementsWithTag("GuiCustomControls");
	}
	
	
	public override void onShowElement(SimpleGUIElement elem)
	{
	}
}
