using UnityEngine;
using System.Collections;

/// <summary>
/// A camera that renders for one frame on request, so shaders are ready before they are seen.
/// </summary>
public class WarmupCam : MonoBehaviour
{
	public static WarmupCam instance;
	
	void Awake()
	{
		instance = this;
		camera.enabled = false;
	}
	
	public void warmUp()
	{
		camera.enabled = true;
		StartCoroutine(doWarmUp());
	}
	
	protected IEnumerator doWarmUp()
	{
		yield return null;
		camera.enabled = false;
	}
}
