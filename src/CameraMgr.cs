using UnityEngine;

/// <summary>
/// Holds the camera mode and the main camera, places the main camera from the player by the mode
/// (Inventory leaves it to MyGameMgr), and shakes it on request.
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
	public Vector3 offsetFirst = new Vector3(0f, 1.7f, 0f);	// the head, in the player's frame
	public Vector3 offsetThird = new Vector3(0f, 2.5f, -4f);	// behind and above (Third and Ride)
	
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
		if (cameraModeId != Mode.Inventory) {
			Transform player = GameActorPlayer.instance.myTransform;
			if (cameraModeId == Mode.First) {
				camMain.transform.position = player.TransformPoint(offsetFirst);
			} else {
				camMain.transform.position = player.TransformPoint(offsetThird);
			}
			// the player's heading, pitched as FpsLook turns its target (the camera's parent)
			camMain.transform.rotation = player.rotation * Quaternion.Euler(camMain.transform.parent.eulerAngles.x, 0f, 0f);
		}
		if (Time.time < timeShakeEnd) {
			shakeOffset = Random.insideUnitSphere * shakePower * (timeShakeEnd - Time.time) / shakeDuration;
			camMain.transform.position += shakeOffset;
		}
	}
}
