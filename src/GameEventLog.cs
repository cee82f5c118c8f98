using UnityEngine;

/// <summary>
/// Posts game events ("Sneak attack!") on screen for showTime real seconds.
/// </summary>
public class GameEventLog : MonoBehaviour
{
	public static GameEventLog instance;
	
	public SimpleText txtLog;
	public float showTime = 3f;
	
	protected float timeHide = -1f;
	
	void Awake()
	{
		instance = this;
	}
	
	public void onGameEvent(string text)
	{
		txtLog.setText(text);
		txtLog.show(true);
		timeHide = Time.realtimeSinceStartup + showTime;
	}
	
	void Update()
	{
		if (timeHide >= 0f && Time.realtimeSinceStartup >= timeHide)
		{
			timeHide = -1f;
			txtLog.hide(true);
		}
	}
}
