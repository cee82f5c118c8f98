/*
 * Each frame, finds how far this transform's local position moved since the last frame. It rotates
 * that offset by the root's orientation and moves the CharacterController on the root by it. It
 * also records the offset in lastMove, logs it and draws a debug ray.
 */
using UnityEngine;

public class RootMotionCapture : MonoBehaviour {
	
	//--------------------------------------------
	public Vector3 lastMove;	
	
	//--------------------------------------------
	protected Transform myTransform;
	protected Vector3 lastPos;
	protected Vector3 deltaPos;
	
	protected CharacterController cc;
		
	void Start () {
		myTransform = transform;
		lastPos = myTransform.localPosition;
		cc = myTransform.root.GetComponent<CharacterController>();
		
	}
	void Update () {
	}

	void LateUpdate () {
		// Without a controller on the root nothing is tracked, and lastPos stays at its start
		// value.
		if (cc == null) return;
		deltaPos = myTransform.localPosition-lastPos;
		if (deltaPos != Vector3.zero) {
			Debug.Log("DeltaPos: "+deltaPos);
			Debug.Log("DeltaPosWorldDir: "+myTransform.root.TransformDirection(deltaPos));
			cc.Move(myTransform.root.TransformDirection(deltaPos));
			lastMove = deltaPos;
			Debug.DrawRay(myTransform.root.position,myTransform.root.TransformDirection(deltaPos),Color.white,1);
			
		}
		// lastPos is refreshed every frame, so each delta covers a single frame.
		lastPos = myTransform.localPosition;
	}
}
