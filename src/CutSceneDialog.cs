using UnityEngine;

/// <summary>
/// Opens the dialog with an NPC: holds the NPC spoken to and shows the NPC dialog GUI with its
/// options (GuiDialogOptions).
/// </summary>
public class CutSceneDialog
{
	public static CutSceneDialog instance = new CutSceneDialog();
	
	public GameActorNpc npc;
	
	public void initDialog(GameActorNpc npc)
	{
		this.npc = npc;
		SimpleGUI.instance.showOnlyElementsWithTags(MyGameMgr.TAG_GUI_DIALOG_NPC, MyGameMgr.TAG_GUI_DIALOG_OPTIONS);
	}
}
