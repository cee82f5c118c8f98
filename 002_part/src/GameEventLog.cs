using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Posts game events ("Sneak attack!") on screen for showTime real seconds and keeps the last
/// MAX_LINES of them in lines.
/// </summary>
public class GameEventLog : MonoBehaviour
{
	public static GameEventLog instance;
	public static int MAX_LINES = 5;
	
	public SimpleText txtLog;
	public float showTime = 3f;
	public List<string> lines = new List<string>();
	
	protected float timeHide = -1f;
	
	void Awake()
	{
		instance = this;
	}
	
	public void onGameEvent(string text)
	{
		lines.Add(text);
		if (lines.Count > MAX_LINES) lines.RemoveAt(0);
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
