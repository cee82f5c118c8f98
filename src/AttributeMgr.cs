using System.Collections.Generic;

/// <summary>
/// The attributes of an actor (created at 0 on first use) and the points left to spend on them.
/// </summary>
[System.Serializable]
public class AttributeMgr
{
	public int attributePointsToSpend = 0;
	
	protected Dictionary<Attribute.AttributeId, Attribute> dictAttributes = new Dictionary<Attribute.AttributeId, Attribute>();
	
	public Attribute getAttribute(Attribute.AttributeId attId)
	{
		Attribute att;
		if (!dictAttributes.TryGetValue(attId, out att)) {
			att = new Attribute();
			dictAttributes[attId] = att;
		}
		return att;
	}
	
	public float getAttributeValue(Attribute.AttributeId attId)
	{
		return getAttribute(attId).baseValue;
	}
	
	public int getAttributeValueInt(Attribute.AttributeId attId)
	{
		return getAttribute(attId).baseValue;
	}
	
	// 20 gives 0.2
	public float getAttributeValueAsPercent(Attribute.AttributeId attId)
	{
		return getAttributeValue(attId) / 100f;
	}
	
	// a percent bonus as a multiplier: 20 gives 1.2, -10 gives 0.9
	public float getAttributeValueAsPercentFactor(Attribute.AttributeId attId)
	{
		return 1f + getAttributeValueAsPercent(attId);
	}
}
