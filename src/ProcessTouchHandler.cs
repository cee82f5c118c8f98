using UnityEngine;

/// <summary>
/// Receives every touch (real or mouse-simulated) from InputHandler.onUpdate.
/// </summary>
public delegate void ProcessTouchHandler(Vector2 pos, TouchPhase phase, int fingerId, int tapCount, Vector2 posDelta);
