using UnityEngine;

/// <summary>
/// Spaces out repeated actions: ready once interval seconds have passed since the last reset.
/// A new timer is ready at once.
/// </summary>
[System.Serializable]
public class ActionTimer
{
	public float interval;
	
	protected float timeLastReset = -9999f;
	
	public ActionTimer(float interval)
	{
		this.interval = interval;
	}
	
	public bool isReady()
	{
		return Time.time - timeLastReset >= interval;
	}
	
	public void reset()
	{
		timeLastReset = Time.time;
	}
}
