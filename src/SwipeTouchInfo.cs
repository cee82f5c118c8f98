using UnityEngine;

/// <summary>
/// Drag state of one finger.
/// </summary>
public class SwipeTouchInfo
{
	public bool isActivated;
	public Vector2 posActivateStart;
	public Vector2 posCurrent;
	public Vector2 posDelta;
}
