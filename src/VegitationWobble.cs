/*
 * Oscillates the Y scale in a sine around the starting height; the default amount of 0.2 swings it
 * between 80% and 120%.
 */
using UnityEngine;

public class VegitationWobble : MonoBehaviour
{
	public float wobbleSpeed = 1f;
	public float wobbleAmount = 0.2f;
	
	private float yScale;
	
	private float counter;
	
	void Start ()
	{
		yScale = transform.localScale.y;
	}
	
	void Update ()
	{
		counter += Time.deltaTime;
		transform.localScale = new Vector3(transform.localScale.x,
			yScale + Mathf.Sin(counter * wobbleSpeed)*wobbleAmount*yScale,
			transform.localScale.z);
	}
}
