/*
 * Copies head mesh modifier data from the third-person model onto the equip model, then flags the
 * customize wait as finished.
 */
using UnityEngine;


public class BtnApplyCustomize : SimpleEventHandler
{
	// called when the event is triggered
	public override void onEvent(SimpleGUIElement elem)
	{		
		MeshModMgr character = GameActorPlayer.instance.getGameModelThird().getCustomHeadMeshModMgr();
		MeshModMgr gui = GameActorPlayer.instance.getGameModelEquip().getCustomHeadMeshModMgr();
		gui.copyMeshModifierDataFrom(character);

		EvtWaitForGuiCustomize.isCustomizeDone = true;
    }
}
