using UnityEngine;

// Marks a track point object (see GameUtil.createTrackNode).
public class TrackNode : MonoBehaviour
{
}
