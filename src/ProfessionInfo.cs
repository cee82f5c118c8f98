/*
 * Holds parallel arrays of attribute ids and bonus amounts for each profession name; applyBonuses
 * adds each amount to the player's matching base attribute.
 */
using System.Collections.Generic;

/// <summary>
/// The starting professions and the attribute bonuses each gives the player.
/// </summary>
public class ProfessionInfo
{
	public static string[] PROFESSIONS = new string[] { "Warrior", "Ranger", "Thief" };
	
	/// <summary>
	/// attIds[i] pairs with bonuses[i]; Thief gets PICK_LOCK +5, STEALTH_ATTACK +10 percent and
	/// STEALTH_ACTION +3.
	/// </summary>
	public static Dictionary<string, ProfessionInfo> professions = new Dictionary<string, ProfessionInfo>() {
		{ "Warrior", new ProfessionInfo(new Attribute.AttributeId[] { Attribute.AttributeId.DEFEND, Attribute.AttributeId.DEFEND_BONUS }, new int[] { 5, 10 }) },
		{ "Ranger", new ProfessionInfo(new Attribute.AttributeId[] { Attribute.AttributeId.BOW, Attribute.AttributeId.STEALTH_ACTION }, new int[] { 5, 3 }) },
		{ "Thief", new ProfessionInfo(new Attribute.AttributeId[] { Attribute.AttributeId.PICK_LOCK, Attribute.AttributeId.STEALTH_ATTACK, Attribute.AttributeId.STEALTH_ACTION }, new int[] { 5, 10, 3 }) }
	};
	
	public Attribute.AttributeId[] attIds;
	public int[] bonuses;
	
	public ProfessionInfo(Attribute.AttributeId[] attIds, int[] bonuses)
	{
		this.attIds = attIds;
		this.bonuses = bonuses;
	}
	
	// adds the bonuses to the player's base attributes
	public void applyBonuses()
	{
		// Needs GameActorPlayer.instance set; each call adds the amounts again, so calling twice
		// doubles the bonuses.
		for (int i = 0; i < attIds.Length; i++) {
			GameActorPlayer.instance.attMgr.getAttribute(attIds[i]).modifyBase(bonuses[i]);
		}
	}
}
