/*
 * Turns this object each frame to share the main camera's orientation; with no main camera it
 * disables itself.
 */
using UnityEngine;

	public class CameraFacingBillboard : MonoBehaviour
	{
		protected Transform tCam;
		protected Transform myTransform;
		
		void Start() {
			myTransform = transform;
			if(Camera.main!=null) {
				tCam = Camera.main.transform;
			} else {
				enabled = false;
			}
		}
		void Update() {
			myTransform.LookAt(myTransform.position + tCam.rotation * Vector3.back, tCam.rotation * Vector3.up);
		}
	}
