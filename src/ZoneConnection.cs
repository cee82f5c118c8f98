using UnityEngine;

// A way out of the zone into another.
public class ZoneConnection : MonoBehaviour
{
	public bool showOnLocalMap;
}
