/*
 * Toggles the auto-run option kept in PlayerPrefs and keeps the button label in step with it.
 */
using UnityEngine;


public class BtnAutoRunToggle : SimpleEventHandler
{	
	// called when the event is triggered
	public override void onEvent(SimpleGUIElement elem)
	{
		// The flip starts from the saved value; with nothing saved the default 1 means on, so the
		// first press turns auto-run off.
		MyGameMgr.optionAutoRun = GameUtil.convertIntToBool(PlayerPrefs.GetInt(MyGameMgr.OPTION_AUTO_RUN, 1));
		MyGameMgr.optionAutoRun = !MyGameMgr.optionAutoRun;
		PlayerPrefs.SetInt(MyGameMgr.OPTION_AUTO_RUN, GameUtil.convertBoolToInt(MyGameMgr.optionAutoRun));

		updateLabel(elem);
	}
	
	
	public override void onShowElement(SimpleGUIElement elem)
	{
		updateLabel(elem);
	}
	
	
	protected void updateLabel(SimpleGUIElement elem)
	{
		if (MyGameMgr.optionAutoRun)
		{
			elem.setLabelText("Auto Run: On");
		}
		else
		{
			elem.setLabelText("Auto Run: Off");
		}
	}
}
