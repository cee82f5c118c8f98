/*
 * Looks up fixed effect definitions by text id; only "gold" and "talent" exist, and getEffectDef
 * returns null for any other id.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectDefMgr
{
	protected static Dictionary<string, EffectDef> mapEffectDefs = new Dictionary<string, EffectDef>() {
		{ "gold", new EffectDef("Gold", EffectDef.EffectKind.GOLD) },
		{ "talent", new EffectDef("Attribute points", EffectDef.EffectKind.ATTRIBUTE_POINTS) },
	};
	
	// null when unknown
	public static EffectDef getEffectDef(string id) {
		EffectDef def = null;
		mapEffectDefs.TryGetValue(id, out def);
		return def;
	}
}
