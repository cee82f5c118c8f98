/*
 * Each LateUpdate, draws the cloud mesh centred on the main camera, so the sky always surrounds
 * the viewer.
 */
using UnityEngine;

public class SkyCloudMgr : MonoBehaviour
{
	public GameObject skyClouds;
	
	protected Mesh skyMesh;
	
	void Start ()
	{
		this.skyMesh = this.skyClouds.GetComponent <MeshFilter>().sharedMesh;
	}
	
	void LateUpdate()
	{
		if (Camera.main != null)
		{
			// The mesh is rotated 270 degrees about X and drawn on layer 1, for the main camera
			// only.
			Graphics.DrawMesh(skyMesh, Camera.main.transform.position, Quaternion.Euler (270, 0, 0), this.skyClouds.renderer.material, 1, Camera.main);
		}
	}
}
