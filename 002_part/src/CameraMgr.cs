using UnityEngine;

/// <summary>
/// Holds the camera mode and the main camera, and shakes the main camera on request.
/// </summary>
public class CameraMgr : MonoBehaviour
{
	public enum Mode
	{
		Third,
		First,
		Ride,
		Inventory
	}
	
	public static CameraMgr instance;
	
	public Mode cameraModeId = Mode.Third;
	public Camera camMain;
	
	protected float shakePower;
	protected float shakeDuration;
	protected float timeShakeEnd;
	protected Vector3 shakeOffset;
	
	void Awake()
	{
		instance = this;
		if (camMain == null) {
			camMain = Camera.main;
		}
	}
	
	// shakes the main camera by up to power units, fading out over duration seconds
	public void shakeCamera(Vector3 pos, float power, float duration)
	{
		shakePower = power;
		shakeDuration = duration;
		timeShakeEnd = Time.time + duration;
	}
	
	void LateUpdate()
	{
		if (shakeOffset != Vector3.zero) {
			camMain.transform.position -= shakeOffset;
			shakeOffset = Vector3.zero;
		}
		if (Time.time < timeShakeEnd) {
			shakeOffset = Random.insideUnitSphere * shakePower * (timeShakeEnd - Time.time) / shakeDuration;
			camMain.transform.position += shakeOffset;
		}
	}
}
