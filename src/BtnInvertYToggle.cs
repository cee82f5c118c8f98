/*
 * Toggles the invert-Y option kept in PlayerPrefs and keeps the button label in step with it.
 */
using UnityEngine;


public class BtnInvertYToggle : SimpleEventHandler
{	
	// called when the event is triggered
	public override void onEvent(SimpleGUIElement elem)
	{
		// The flip starts from the saved value; with nothing saved the default 0 means off, so the
		// first press turns inversion on.
		MyGameMgr.optionInvertY = GameUtil.convertIntToBool(PlayerPrefs.GetInt(MyGameMgr.OPTION_INVERT_Y, 0));
		MyGameMgr.optionInvertY = !MyGameMgr.optionInvertY;
		PlayerPrefs.SetInt(MyGameMgr.OPTION_INVERT_Y, GameUtil.convertBoolToInt(MyGameMgr.optionInvertY));

		updateLabel(elem);
	}
	
	
	public override void onShowElement(SimpleGUIElement elem)
	{
		updateLabel(elem);
	}
	
	
	protected void updateLabel(SimpleGUIElement elem)
	{
		if (MyGameMgr.optionInvertY)
		{
			elem.setLabelText("Invert Y: On");
		}
		else
		{
			elem.setLabelText("Invert Y: Off");
		}
	}
}
