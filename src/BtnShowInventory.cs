/*
 * Shows the inventory's tagged elements and can pause or unpause the game, except in scene
 * "wasteland_intro2", where presses are ignored.
 */
using UnityEngine;

[AddComponentMenu("BtnShowInventory")]
public class BtnShowInventory : BtnManageTaggedElements
{
	void Awake()
	{
		// Copies the configured tag array into the tag list used by the show call.
		for (int i = 0; i < tagsToShow.Length; i++)
		{
			tags.Add(tagsToShow[i]);
		}
	}

	
	public override void onEvent(SimpleGUIElement elem)
	{
		// little hack for wasteland dungeon:
		//
		if (GameActorPlayer.instance.currentScene == "wasteland_intro2")
		{
			return;
		}
		
		SimpleGUI.instance.showOnlyElementsWithTags(tags);
		
		if (setPauseState)
		{
			if (pauseState)
			{
				if (!GameMgr.instance.isGamePaused())
					GameMgr.instance.pauseGame();
			}
			else
			{
				if (GameMgr.instance.isGamePaused())
					GameMgr.instance.unpauseGame();
			}
		}
	}
}
