using UnityEngine;
using System.Collections;

/// <summary>
/// Screen fade-out with listener messages onFadeOutStart / onFadeOutComplete (sent with
/// SendMessage). Timed in real seconds, so it also runs while the game is paused.
/// </summary>
public class GuiFadeMgr : MonoBehaviour
{
	public static GuiFadeMgr instance;
	
	public GuiFader fader;	// optional: draws the fade to black
	
	void Awake()
	{
		instance = this;
	}
	
	public void fadeOut(float delay, float duration, GameObject listener)
	{
		StartCoroutine(doFadeOut(delay, duration, listener));
	}
	
	protected IEnumerator doFadeOut(float delay, float duration, GameObject listener)
	{
		float timeEnd = Time.realtimeSinceStartup + delay;
		while (Time.realtimeSinceStartup < timeEnd) yield return null;
		
		listener.SendMessage("onFadeOutStart", SendMessageOptions.DontRequireReceiver);
		if (fader != null)
		{
			fader.startFade(new Color(0f, 0f, 0f, 0f), new Color(0f, 0f, 0f, 1f), duration, false, null);
		}
		timeEnd = Time.realtimeSinceStartup + duration;
		while (Time.realtimeSinceStartup < timeEnd) yield return null;
		
		listener.SendMessage("onFadeOutComplete", SendMessageOptions.DontRequireReceiver);
	}
}
