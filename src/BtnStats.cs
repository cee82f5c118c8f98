/*
 * Shows the menu tabs plus the attribute increase screen when the player has unspent attribute
 * points, otherwise plus the stats screen.
 */
using UnityEngine;

public class BtnStats : SimpleEventHandler
{
	public override void onEvent(SimpleGUIElement elem)
	{
		if (GameActorPlayer.instance.attMgr.attributePointsToSpend > 0)
		{
			SimpleGUI.instance.showOnlyElementsWithTag("GuiMenuTabs");
			SimpleGUI.instance.showElementsWithTag("GuiIncreaseAtts");
		}
		else
		{
			SimpleGUI.instance.showOnlyElementsWithTag("GuiMenuTabs");
			SimpleGUI.instance.showElementsWithTag("GuiStats");
		}
	}
}
