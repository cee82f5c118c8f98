/*
 * Once a second, measures the main camera's distance to this mesh's bounds. Beyond distanceDisable
 * it hides the renderer, and beyond distanceSwapMaterial it swaps in distanceMaterials. It
 * restores the original materials when the camera comes back within range.
 */
using UnityEngine;
using System.Collections;

// handles our static and non-clustered objects' alpha,
// swaps materials at distance,
// and culls far away objects
public class LODMesh : MonoBehaviour
{
	public bool disableAtDistance = true;
	public bool swapMaterialAtDistance;
	public float distanceDisable = 100;
	public float distanceSwapMaterial = 50;
	public Material[] distanceMaterials;
	
	protected MeshRenderer meshRend;
	protected float camDist;
	protected Bounds boundsStatic;
	
	protected Material[] nearMaterials;
	protected bool isUsingDistanceMaterials;
	
	void Awake()
	{
		meshRend = GetComponent<MeshRenderer>();
	}
	
	void Start ()
	{
		StartCoroutine(doUpdate ());
	}
	
	private IEnumerator doUpdate()
	{
		// Bounds are captured once, so later movement of the object is not reflected in the
		// distance checks.
		this.boundsStatic = meshRend.bounds;
		yield return null;
		
		while (true)
		{
			if (disableAtDistance || swapMaterialAtDistance)
			{
				// Distance to the nearest point of the box, which is zero inside it; a camera 30
				// units from the box's surface gives 30.
				this.camDist = Mathf.Sqrt (boundsStatic.SqrDistance (Camera.main.transform.position));
				
				if (disableAtDistance)
				{
					if (this.camDist > this.distanceDisable)
					{
						meshRend.enabled = false;
					}
					else
					{
						meshRend.enabled = true;
					}
				}
				
				if (swapMaterialAtDistance)
				{
					if (nearMaterials == null)
					{
						// The near materials are captured on the first check, before any swap, so
						// they can be restored later.
						nearMaterials = meshRend.materials;
					}
					
					if (this.camDist > this.distanceSwapMaterial)
					{
						// The flag makes each swap happen once on crossing the threshold rather
						// than on every tick.
						if (!isUsingDistanceMaterials)
						{
							isUsingDistanceMaterials = true;
							meshRend.materials = distanceMaterials;
						}
					}
					else
					{
						if (isUsingDistanceMaterials)
						{
							meshRend.materials = nearMaterials;
							isUsingDistanceMaterials = false;
						}
					}
				}
			}

			yield return new WaitForSeconds(1);
		}
	}
}
