using UnityEngine;

/// <summary>
/// The music source; its volume is the music volume option.
/// </summary>
public class MusicMgr : MonoBehaviour
{
	public static MusicMgr instance;
	
	void Awake()
	{
		instance = this;
		if (audio == null) {
			gameObject.AddComponent<AudioSource>();
		}
		audio.volume = PlayerPrefs.GetFloat(MyGameMgr.OPTION_MUSIC_VOLUME, 0.4f);
	}
}
