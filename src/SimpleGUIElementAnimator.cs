using UnityEngine;

/// <summary>
/// Keyframes for an element animation: after startDelay, the element goes to colors[i] (or
/// positions[i]) in animTimes[i] seconds, one after the other.
/// </summary>
public class SimpleGUIElementAnimator
{
	public float startDelay;
	public float[] animTimes;
	public Color[] colors;
	public Vector2[] positions;
	
	public SimpleGUIElementAnimator(float delay, Color[] colors, float[] times)
	{
		startDelay = delay;
		this.colors = colors;
		animTimes = times;
	}
	
	public SimpleGUIElementAnimator(float delay, Vector2[] positions, float[] times)
	{
		startDelay = delay;
		this.positions = positions;
		animTimes = times;
	}
}
