using UnityEngine;

/// <summary>
/// A state that may be picked at random, how likely it is, and how long it must rest between
/// two entries.
/// </summary>
[System.Serializable]
public class StateWeightInfo
{
	public ActorState.StateId stateId;
	public float weight;
	public float minInterval;
	
	public StateWeightInfo(ActorState.StateId stateId, float weight, float minInterval)
	{
		this.stateId = stateId;
		this.weight = weight;
		this.minInterval = minInterval;
	}
	
	public bool verifyInterval(float timeLastEnter)
	{
		return Time.time - timeLastEnter >= minInterval;
	}
}
