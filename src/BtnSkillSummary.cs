/*
 * Each time it is shown, labels the element with an attribute name and the player's integer value,
 * spaced to width 20.
 */
using UnityEngine;

public class BtnSkillSummary : SimpleEventHandler
{
	public Attribute.AttributeId attId;
	
	// called when the event is triggered
	public override void onEvent(SimpleGUIElement elem)
	{
	}	

	public override void onShowElement(SimpleGUIElement elem)
	{
		string strAttributeVal = SimpleText.getTextWithSpacer(Attribute.attInfo[attId].name, GameActorPlayer.instance.attMgr.getAttributeValueInt(attId).ToString(), 20);
	
		elem.setLabelText(strAttributeVal);
	}
}
