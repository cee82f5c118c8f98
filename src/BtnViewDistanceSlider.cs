/*
 * Saves the view distance slider value in PlayerPrefs and restores the slider from it when shown,
 * using the game manager's default view distance when nothing is saved.
 */
using UnityEngine;


public class BtnViewDistanceSlider : SimpleEventHandler
{
	// Use this for initialization
	void Start ()
	{
	}
	
	
	public override void onEvent(SimpleGUIElement elem)
	{
		updateViewDistance(elem.elemFloat);
	}
	
	
	public override void onShowElement(SimpleGUIElement elem)
	{
		float fSlider = PlayerPrefs.GetFloat(MyGameMgr.OPTION_VIEW_DISTANCE, MyGameMgr.getViewDistanceDefault());
		SimpleSlider slider = (SimpleSlider) elem;
		slider.updateSlider(fSlider);		
	}
	
	
	public void updateViewDistance(float fSlider)
	{
		PlayerPrefs.SetFloat(MyGameMgr.OPTION_VIEW_DISTANCE, fSlider);
	}
}
