using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lists an item's enhancements, one line each: name and charges left.
/// </summary>
public class EnhancementPanel : MonoBehaviour
{
	public SimpleText txtEnhancements;
	
	public void showEnhancements(ItemInstance item) {
		List<string> lines = new List<string>();
		foreach (ItemEnhancement e in item.listEnhancements) {
			lines.Add(e.defSrc.name + " (" + e.currentCharges + ")");
		}
		txtEnhancements.setText(string.Join("\n", lines.ToArray()));
	}
}
