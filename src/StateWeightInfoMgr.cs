using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Weighted random pick among states: a state of weight 3 comes up three times as often as one
/// of weight 1.
/// </summary>
[System.Serializable]
public class StateWeightInfoMgr
{
	public List<StateWeightInfo> list = new List<StateWeightInfo>();
	
	public StateWeightInfoMgr(params StateWeightInfo[] infos)
	{
		list.AddRange(infos);
	}
	
	// null when there is nothing to pick from
	public StateWeightInfo generate()
	{
		float total = 0f;
		foreach (StateWeightInfo info in list) {
			total += info.weight;
		}
		float r = Random.Range(0f, total);
		// falls through to the last weighted entry when r == total (the maximum is included)
		StateWeightInfo picked = null;
		foreach (StateWeightInfo info in list) {
			if (info.weight <= 0f) {
				continue;
			}
			picked = info;
			if (r < info.weight) {
				break;
			}
			r -= info.weight;
		}
		return picked;
	}
}
