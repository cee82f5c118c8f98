using UnityEngine;

/// <summary>
/// Base of the behaviours that hand a VirtualStick to its user.
/// </summary>
public class VirtualStickHandler : MonoBehaviour
{
}
