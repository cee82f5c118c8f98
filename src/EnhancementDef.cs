using UnityEngine;

/// <summary>
/// What an enhancement (a gem's effect on an item) is called and does.
/// </summary>
public class EnhancementDef
{
	public string name;
	public string desc;
	public float damage;	// added to each hit of the enhanced weapon
}
