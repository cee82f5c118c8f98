/*
 * Rotates this transform every frame about axis, scaled by speed and the frame time.
 */
using UnityEngine;

public class Spinner : MonoBehaviour
{
	public Vector3 axis;
	public float speed;
	
	protected Transform myTransform;

	void Start ()
	{
		myTransform = transform;
	}
	
	void Update()
	{
		myTransform.RotateAround (axis, Time.deltaTime * speed);
	}
}
