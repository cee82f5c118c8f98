using UnityEngine;

/// <summary>
/// Mount data of an item model: the rotation it takes when it lies in the world rather than
/// being held.
/// </summary>
public class MountInfo : MonoBehaviour
{
	public Vector3 worldEulerAngles;
	
	// turns a dropped world item to its world rotation when it has mount data
	public static void configureWorldIfExists(GameObject obj)
	{
		MountInfo info = obj.GetComponent<MountInfo>();
		if (info != null) {
			obj.transform.rotation = Quaternion.Euler(info.worldEulerAngles.x, info.worldEulerAngles.y, info.worldEulerAngles.z);
		}
	}
}
