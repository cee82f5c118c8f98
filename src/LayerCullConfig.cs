/*
 * Sets a camera's far plane and its per-layer cull distances, and sets MyGameMgr.maxNpcRange to
 * match.
 */
using UnityEngine;


public class LayerCullConfig : MonoBehaviour
{
	// far plane of camera
	public float cameraFar = 175f;
	// cull distances for world objects
	public float distWorldObject = 60f;
	// cull distances for npcs
	public float distNpcModel = 60f;

	public void configureCulling (Camera cam)
	{
		cam.far = this.cameraFar;

		// There is one entry per layer (32 in all), and a zero entry makes that layer use the
		// camera's far plane.
		float[] camDist = new float[32];
		camDist [MyGameMgr.LAYER_WORLD_OBJECT] = this.distWorldObject * MyGameMgr.VIEW_FACTOR;
		camDist [MyGameMgr.LAYER_NPC_MODEL] = this.distNpcModel;
		camDist [MyGameMgr.LAYER_WORLD_OVERLAY] = 10;
		cam.layerCullDistances = camDist;
		
		if (Application.isEditor)
		{
			MyGameMgr.maxNpcRange = MyGameMgr.DEFAULT_NPC_RANGE;
		}
		else
		{
			// An NPC cull distance of 60 gives an NPC range of 65.
			MyGameMgr.maxNpcRange = distNpcModel + 5;
		}
	}
	
	public static void setDefaultCulling (Camera cam)
	{
		if (cam != null)
		{
			cam.far = 175f;
	
			float[] camDist = new float[32];
			camDist [MyGameMgr.LAYER_WORLD_OVERLAY] = 10;
			cam.layerCullDistances = camDist;
		}
		
		MyGameMgr.maxNpcRange = MyGameMgr.DEFAULT_NPC_RANGE;
	}
}
