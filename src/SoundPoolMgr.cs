using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays one-shot sounds at game objects and hands out the combat sound sources by pool id.
/// Created on demand when no scene object holds one.
/// </summary>
public class SoundPoolMgr : MonoBehaviour
{
	protected static SoundPoolMgr myInstance;
	
	protected Dictionary<string, SoundPoolCombatSource> combatSources = new Dictionary<string, SoundPoolCombatSource>();
	
	public static SoundPoolMgr instance
	{
		get {
			if (myInstance == null) {
				myInstance = (SoundPoolMgr)FindObjectOfType(typeof(SoundPoolMgr));
			}
			if (myInstance == null) {
				myInstance = new GameObject("SoundPoolMgr").AddComponent<SoundPoolMgr>();
			}
			return myInstance;
		}
	}
	
	// the scene object named poolId that holds the source, or a new empty source of that name
	public SoundPoolCombatSource getSoundPoolCombatSource(string poolId)
	{
		SoundPoolCombatSource source;
		if (combatSources.TryGetValue(poolId, out source) && source != null) {
			return source;
		}
		
		GameObject obj = GameObject.Find(poolId);
		source = null;
		if (obj != null) {
			source = obj.GetComponent<SoundPoolCombatSource>();
		}
		if (source == null) {
			source = new GameObject(poolId).AddComponent<SoundPoolCombatSource>();
		}
		combatSources[poolId] = source;
		return source;
	}
	
	// through the AudioSource of src, added when it has none
	public void playClip(GameObject src, AudioClip clip)
	{
		AudioSource a = src.audio;
		if (a == null) {
			a = src.AddComponent<AudioSource>();
		}
		a.PlayOneShot(clip);
	}
}
