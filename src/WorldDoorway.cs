using UnityEngine;

// A doorway: actors reaching it (as a patrol point) come out at tDestination.
public class WorldDoorway : MonoBehaviour
{
	public Transform tDestination;
	public bool showOnLocalMap;
}
