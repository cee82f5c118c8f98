using UnityEngine;

/// <summary>
/// What using (or buying) an item does: effectId names an item definition (effectLevel copies
/// are given) or an EffectDef (activated at effectLevel).
/// </summary>
public class UseEffect
{
	public string effectId;
	public int effectLevel;
	
	public string getDesc() {
		ItemDef def = ItemDefMgr.getItemDef(effectId);
		if (def != null) {
			return def.name + " x" + effectLevel;
		}
		return EffectDefMgr.getEffectDef(effectId).name + " +" + effectLevel;
	}
}
