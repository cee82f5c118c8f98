using UnityEngine;

/// <summary>
/// A game effect kind: what GameEffect.onActivate changes on the player.
/// </summary>
public class EffectDef
{
	public enum EffectKind { GOLD, ATTRIBUTE_POINTS }
	
	public string name;
	public EffectKind kind;
	
	public EffectDef(string name, EffectKind kind) {
		this.name = name;
		this.kind = kind;
	}
}
