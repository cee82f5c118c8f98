/*
 * Stores the difficulty slider value in PlayerPrefs when it moves and sets the slider from the
 * saved value when shown.
 */
using UnityEngine;


public class BtnDifficultySlider : SimpleEventHandler
{
	// Use this for initialization
	void Start ()
	{
	}
	
	
	public override void onEvent(SimpleGUIElement elem)
	{
		updateDifficulty(elem.elemFloat);
	}
	
	
	public override void onShowElement(SimpleGUIElement elem)
	{
		// 0.34 is used when no difficulty has been saved yet.
		float difficulty = PlayerPrefs.GetFloat(MyGameMgr.OPTION_DIFFICULTY, 0.34f);
		SimpleSlider s = (SimpleSlider)elem;
		s.updateSlider(difficulty);
	}
	
	
	public void updateDifficulty(float fSlider)
	{
		PlayerPrefs.SetFloat(MyGameMgr.OPTION_DIFFICULTY, fSlider);
	}
}
