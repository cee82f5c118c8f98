using UnityEngine;

/// <summary>
/// A place on a map: its label and position (0..1) on the map of its group, and the scene and
/// object a travel there leads to.
/// </summary>
public class LocationDef
{
	public string id;
	public string groupId;
	public string sceneName;
	public string targetObjectName;
	public Vector2 mapPos;
	public string text;
	
	public string getText()
	{
		return text;
	}
}
