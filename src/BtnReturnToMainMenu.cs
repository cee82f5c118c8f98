/*
 * Asks for confirmation before returning to the main menu.
 */
using UnityEngine;


public class BtnReturnToMainMenu : SimpleEventHandler
{
	protected float timeLastFired;

	void Awake()
	{
	}

	
	public override void onEvent(SimpleGUIElement elem)
	{
	    
		// The two option strings passed to the dialog below are the values checked here; any other
		// elemData1 opens the dialog.
		if (elem.elemData1 == "MainMenuReturn")
		{
			MyGameMgr.getInstance().returnToMainMenu ();
		}	
		else if (elem.elemData1 == "Cancel")
		{
		}
		else
		{
			GuiConfirmDialog.instance.showConfirmDialog(this, false, "Quit without saving?", null, "MainMenuReturn", "Cancel", 1f);
		}
	}
}
