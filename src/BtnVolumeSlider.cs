/*
 * Applies the music volume slider straight to the music manager's audio source and saves it; when
 * shown, sets the slider from the saved value, or 0.4 if none.
 */
using UnityEngine;


public class BtnVolumeSlider : SimpleEventHandler
{
	SwipeLook swipeLook;


	// Use this for initialization
	void Start ()
	{
	}
	
	
	public override void onEvent(SimpleGUIElement elem)
	{
		updateVolume(elem.elemFloat);
	}
	
	
	public override void onShowElement(SimpleGUIElement elem)
	{
		float fSlider = PlayerPrefs.GetFloat(MyGameMgr.OPTION_MUSIC_VOLUME, 0.4f);
		SimpleSlider slider = (SimpleSlider) elem;
		slider.updateSlider(fSlider);		
	}
	
	
	public void updateVolume(float fSlider)
	{
		MusicMgr.instance.audio.volume = fSlider;
		PlayerPrefs.SetFloat(MyGameMgr.OPTION_MUSIC_VOLUME, fSlider);
	}
}
