/*
 * Describes actor attributes: AttributeId names each one, attInfo gives the shared display name
 * and help text per id, and an Attribute instance holds the mutable base value and practice xp for
 * one id. Text ids become enum values through convertAttributeId, and bonuses such as a
 * profession's change the base through modifyBase.
 */
using System.Collections.Generic;

/// <summary>
/// One attribute of an actor. Core attributes (STRENGTH .. ENDURANCE) are stored as offsets from
/// the base of 10 the stats screen adds; skills as points; *_BONUS and STEALTH_ATTACK as percents.
/// </summary>
public class Attribute
{
	public enum AttributeId
	{
		/// <summary>
		/// NONE has no entry in attInfo, so attInfo[AttributeId.NONE] throws KeyNotFoundException;
		/// look it up with TryGetValue or ContainsKey.
		/// </summary>
		NONE,
		STRENGTH,
		AGILITY,
		INTELLIGENCE,
		ENDURANCE,
		BLADE,
		BOW,
		CROSSBOW,
		MAGIC,
		DEFEND,
		PICK_LOCK,
		STEALTH_ACTION,
		STEALTH_ATTACK,
		MELEE_BONUS,
		RANGED_BONUS,
		MAGIC_BONUS,
		DEFEND_BONUS
	}
	
	public class AttInfo
	{
		public string name;
		public string desc;
		
		public AttInfo(string name, string desc)
		{
			this.name = name;
			this.desc = desc;
		}
	}
	
	/// <summary>
	/// Static and shared by every caller, so an edit here changes the text shown for all actors.
	/// </summary>
	public static Dictionary<AttributeId, AttInfo> attInfo = new Dictionary<AttributeId, AttInfo>() {
		{ AttributeId.STRENGTH, new AttInfo("Strength", "Adds to melee damage and to the weight you can carry.") },
		{ AttributeId.AGILITY, new AttInfo("Agility", "Adds to the damage of bows and crossbows.") },
		{ AttributeId.INTELLIGENCE, new AttInfo("Intelligence", "Adds to the damage of spells.") },
		{ AttributeId.ENDURANCE, new AttInfo("Endurance", "Adds to your health.") },
		{ AttributeId.BLADE, new AttInfo("Blade", "Skill with swords and other melee weapons.") },
		{ AttributeId.BOW, new AttInfo("Bow", "Skill with bows.") },
		{ AttributeId.CROSSBOW, new AttInfo("Crossbow", "Skill with crossbows.") },
		{ AttributeId.MAGIC, new AttInfo("Magic", "Skill with spells.") },
		{ AttributeId.DEFEND, new AttInfo("Defend", "Damage taken is lowered by this much.") },
		{ AttributeId.PICK_LOCK, new AttInfo("Lockpicking", "Makes locks easier to pick.") },
		{ AttributeId.STEALTH_ACTION, new AttInfo("Stealth", "Helps with lockpicking and going unseen.") },
		{ AttributeId.STEALTH_ATTACK, new AttInfo("Sneak Attack", "Percent of extra damage when attacking unseen.") },
		{ AttributeId.MELEE_BONUS, new AttInfo("Melee Bonus", "Percent of extra melee damage.") },
		{ AttributeId.RANGED_BONUS, new AttInfo("Ranged Bonus", "Percent of extra ranged damage.") },
		{ AttributeId.MAGIC_BONUS, new AttInfo("Magic Bonus", "Percent of extra spell damage.") },
		{ AttributeId.DEFEND_BONUS, new AttInfo("Defend Bonus", "Percent added to your defense.") }
	};
	
	public int baseValue = 0;
	public int xp = 0;	// skill practice towards the next point
	
	/// <summary>
	/// Enum.Parse here is case-sensitive: "BOW" gives AttributeId.BOW, while "Bow" or an unknown
	/// name throws ArgumentException, and null throws ArgumentNullException.
	/// </summary>
	public static AttributeId convertAttributeId(string name)
	{
		return (AttributeId)System.Enum.Parse(typeof(AttributeId), name);
	}
	
	/// <summary>
	/// The delta is signed and not clamped: a base of 2 with modifyBase(-5) becomes -3.
	/// </summary>
	public void modifyBase(int delta)
	{
		baseValue += delta;
	}
}
