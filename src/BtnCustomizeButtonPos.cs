/*
 * Saves a GUI element's relative position under two configurable PlayerPrefs keys on each event
 * and restores it when shown, using (0, 0) when nothing is saved.
 */
using UnityEngine;


public class BtnCustomizeButtonPos : SimpleEventHandler
{
	public string optionXPos;
	public string optionYPos;
	
	// called when the event is triggered
	public override void onEvent(SimpleGUIElement elem)
	{
		PlayerPrefs.SetFloat(this.optionXPos, elem.relPos.x);
		PlayerPrefs.SetFloat(this.optionYPos, elem.relPos.y);
	}
	
	
	public override void onShowElement(SimpleGUIElement elem)
	{
		float xpos = PlayerPrefs.GetFloat(this.optionXPos, 0);
		float ypos = PlayerPrefs.GetFloat(this.optionYPos, 0);
		elem.setPositionGuiRelative(new Vector2(xpos, ypos));	
	}
}
