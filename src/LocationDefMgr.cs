using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The LocationDefs, read from Resources/Data/locations.txt:
/// id TAB groupId TAB sceneName TAB targetObjectName TAB mapX TAB mapY TAB text.
/// </summary>
public class LocationDefMgr
{
	protected static List<LocationDef> listDefs = null;
	
	protected static List<LocationDef> getAll()
	{
		if (listDefs == null) {
			listDefs = new List<LocationDef>();
			foreach (string[] cols in FileMgr.getResourceDataRows("locations", 7)) {
				LocationDef def = new LocationDef();
				def.id = cols[0];
				def.groupId = cols[1];
				def.sceneName = cols[2];
				def.targetObjectName = cols[3];
				def.mapPos = new Vector2(float.Parse(cols[4], System.Globalization.CultureInfo.InvariantCulture), float.Parse(cols[5], System.Globalization.CultureInfo.InvariantCulture));
				def.text = cols[6];
				listDefs.Add(def);
			}
		}
		return listDefs;
	}
	
	public static List<LocationDef> getLocationDefsByGroupId(string groupId)
	{
		List<LocationDef> list = new List<LocationDef>();
		foreach (LocationDef def in getAll()) {
			if (def.groupId == groupId) {
				list.Add(def);
			}
		}
		return list;
	}
	
	// null when there is no such location
	public static LocationDef getLocationDef(string id)
	{
		foreach (LocationDef def in getAll()) {
			if (def.id == id) {
				return def;
			}
		}
		return null;
	}
}
