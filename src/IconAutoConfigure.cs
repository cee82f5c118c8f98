using UnityEngine;

//automatically configure this element's mesh to use the correct 
//icon, as specified by iconId, in the icon config manager's material.
public class IconAutoConfigure : MonoBehaviour {
	public int iconId;
	
	//if null, we autoconfigure this to the game's iconMgr.
	public IconConfigMgr iconConfig;
	
	//start
	void Start () {
		if (iconConfig == null){
			// Falls back to the game-wide icon manager when none is assigned.
			iconConfig = MyGameMgr.gameIconMgr;
		}
		SimpleGUIMesh sm = GetComponent<SimpleGUIMesh>();
		
		// Without a SimpleGUIMesh on this object, nothing is configured.
		if (sm != null){
			iconConfig.configure(sm, iconId);
		}
	}
}
