/*
 * Stores the look sensitivity slider value in PlayerPrefs when it moves and sets the slider from
 * it when shown.
 */
using UnityEngine;

public class BtnSensitivitySlider : SimpleEventHandler
{
	// Use this for initialization
	void Start ()
	{
	}
	
	
	public override void onEvent(SimpleGUIElement elem)
	{
		updateSensitivity(elem.elemFloat);
	}
	
	
	public override void onShowElement(SimpleGUIElement elem)
	{
		// 0.3 is used when no sensitivity has been saved yet.
		float fSlider = PlayerPrefs.GetFloat(MyGameMgr.OPTION_SENSITIVITY, 0.3f);
		SimpleSlider slider = (SimpleSlider) elem;
		slider.updateSlider(fSlider);
	}
	
	
	public void updateSensitivity(float fSlider)
	{
		PlayerPrefs.SetFloat(MyGameMgr.OPTION_SENSITIVITY, fSlider);
	}
}
