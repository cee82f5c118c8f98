using UnityEngine;

/// <summary>
/// An enhancement on an item (e.g. from a gem), with the charges it has left.
/// </summary>
public class ItemEnhancement
{
	public EnhancementDef defSrc;
	public int currentCharges;
	
	public ItemEnhancement(EnhancementDef defSrc, int charges) {
		this.defSrc = defSrc;
		currentCharges = charges;
	}
}
