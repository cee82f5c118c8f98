using UnityEngine;

/// <summary>
/// Handler of the NPC dialog's option buttons (TAG_GUI_DIALOG_OPTIONS, shown with the dialog by
/// CutSceneDialog.initDialog). CMD_TRADE, offered only when the NPC's merchantLootDefId names a loot
/// definition, opens the trade screen on the NPC; once the trade screen's Done sets isDone the
/// dialog shows again. CMD_LEAVE returns to the game and the NPC to its own states.
/// </summary>
public class GuiDialogOptions : SimpleEventHandler
{
	public static string CMD_TRADE = "Trade";
	public static string CMD_LEAVE = "Leave";
	
	protected bool isTrading = false;
	
	public override void onShowElement(SimpleGUIElement elem)
	{
		if (elem.elemData1 == CMD_TRADE) {
			string lootDefId = CutSceneDialog.instance.npc.merchantLootDefId;
			if (!Util.isValid(lootDefId) || LootDefMgr.getLootDef(lootDefId) == null) {
				elem.hide(true);
			}
		}
	}
	
	public override void onEvent(SimpleGUIElement elem)
	{
		GameActorNpc npc = CutSceneDialog.instance.npc;
		if (elem.elemData1 == CMD_TRADE) {
			GuiInventoryTrade.instance.initTrade(npc);
			SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_TRADE);
			isTrading = true;
		} else if (elem.elemData1 == CMD_LEAVE) {
			SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME);
			npc.GetComponent<ActorStateMgr>().readyState();
		}
	}
	
	void Update()
	{
		if (isTrading && GuiInventoryTrade.instance.isDone) {
			isTrading = false;
			CutSceneDialog.instance.initDialog(CutSceneDialog.instance.npc);
		}
	}
}
