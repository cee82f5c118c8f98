using UnityEngine;

/// <summary>
/// Weapon definition: base damage power with a random variance either way.
/// </summary>
public class ItemDefWeapon : ItemDef
{
	public float power;
	public float variance;
}
