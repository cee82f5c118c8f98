using UnityEngine;

/// <summary>
/// An effect applied to the player at a level: gold given, or attribute points to spend.
/// </summary>
public class GameEffect
{
	public EffectDef def;
	public int effectLevel = 1;
	
	public static GameEffect createGameEffectInstance(EffectDef def) {
		GameEffect ge = new GameEffect();
		ge.def = def;
		return ge;
	}
	
	public void onActivate() {
		switch (def.kind) {
		case EffectDef.EffectKind.GOLD:
			GameActorPlayer.instance.inventory.modifyGold(effectLevel);
			break;
		case EffectDef.EffectKind.ATTRIBUTE_POINTS:
			GameActorPlayer.instance.attMgr.attributePointsToSpend += effectLevel;
			break;
		}
	}
}
