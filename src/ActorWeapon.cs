/// <summary>
/// A weapon item in an actor's hands. Damage: a roll around the weapon's power, raised by the
/// weapon type's percent bonus (MELEE_BONUS, RANGED_BONUS, MAGIC_BONUS), the weapon's skill
/// (ItemDef.attId) and the type's core attribute (STRENGTH, AGILITY, INTELLIGENCE); see
/// MyGameMgr.calcWeaponDamage.
/// </summary>
public class ActorWeapon
{
	public GameActor actor;
	public ItemInstance item;
	
	public ActorWeapon(GameActor actor, ItemInstance item)
	{
		this.actor = actor;
		this.item = item;
	}
	
	public ItemDefWeapon getItemDefWeapon()
	{
		return (ItemDefWeapon)item.def;
	}
	
	// variance is a fraction of power, as in GameUtil.getRandomVariance: 10 with 0.2 gives 8..12;
	// each enhancement adds its damage (a ruby: +2)
	public float calcDamage()
	{
		float damage = GameUtil.getRandomVariance(getItemDefWeapon().power, getItemDefWeapon().variance);
		foreach (ItemEnhancement e in item.listEnhancements) {
			damage += e.defSrc.damage;
		}
		return damage;
	}
	
	public Attribute.AttributeId getBonusAttributeId()
	{
		switch (item.def.type) {
		case ItemDef.ItemType.WEAPON_RANGE:
			return Attribute.AttributeId.RANGED_BONUS;
		case ItemDef.ItemType.WEAPON_MAGIC:
			return Attribute.AttributeId.MAGIC_BONUS;
		}
		return Attribute.AttributeId.MELEE_BONUS;
	}
	
	public Attribute.AttributeId getCoreAttributeId()
	{
		switch (item.def.type) {
		case ItemDef.ItemType.WEAPON_RANGE:
			return Attribute.AttributeId.AGILITY;
		case ItemDef.ItemType.WEAPON_MAGIC:
			return Attribute.AttributeId.INTELLIGENCE;
		}
		return Attribute.AttributeId.STRENGTH;
	}
}
