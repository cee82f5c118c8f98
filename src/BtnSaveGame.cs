/*
 * Saves to the active slot and shows a saved message, which a coroutine hides after 1.5 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BtnSaveGame : SimpleEventHandler
{
	public SimpleText txtGameSaved;

	// called when the event is triggered
	public override void onEvent(SimpleGUIElement elem)
	{
		GameState.saveGame(GameConfig.activeSlotIndex);

		txtGameSaved.show(true);
		StartCoroutine(hideMsg());
	}
	

	protected IEnumerator hideMsg()
	{	
		float timeElapsed = 0;
		bool done = false;
		
		while (!done)
		{
			// Adds the GUI's timeDeltaReal each frame; the message is hidden only if it is still
			// enabled.
			timeElapsed +=  SimpleGUI.instance.timeDeltaReal;
			if (timeElapsed > 1.5f)
			{
				// hide and exit thread
				if (txtGameSaved.isEnabled)
				{
					txtGameSaved.hide(true);
				}
				done = true;
			}
			
			yield return null;
		}	
	}
}
