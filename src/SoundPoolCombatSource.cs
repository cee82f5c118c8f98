using UnityEngine;

/// <summary>
/// The combat sounds of one pool: clips per event, one picked at random.
/// </summary>
public class SoundPoolCombatSource : MonoBehaviour
{
	public enum EventId
	{
		ATTACK
	}
	
	public AudioClip[] clipsAttack = new AudioClip[0];
	
	public void playPoolClip(GameObject src, EventId id)
	{
		AudioClip[] clips = clipsAttack;
		if (clips.Length > 0) {
			SoundPoolMgr.instance.playClip(src, clips[Random.Range(0, clips.Length)]);
		}
	}
}
