/// <summary>
/// Definition data of an NPC: the dialog it starts when greeted (none = it only greets).
/// </summary>
[System.Serializable]
public class NpcDef
{
	public string dialogId;
	
	public string getCurrentDialogId()
	{
		return dialogId;
	}
}
