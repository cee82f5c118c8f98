/*
 * Shows only elements tagged "GuiMenuOptions", then also shows the two assigned background
 * elements.
 */
using UnityEngine;


public class BtnGameOptions : SimpleEventHandler
{
	public SimpleGUIElement background;
	public SimpleGUIElement background2;
	
	public override void onEvent(SimpleGUIElement elem)
	{
		SimpleGUI.instance.showOnlyElementsWithTag("GuiMenuOptions");
		background.show(true);
		background2.show(true);
	}
}
