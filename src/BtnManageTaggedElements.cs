using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("SimpleGUI/BtnManageTaggedElements")]
public class BtnManageTaggedElements : SimpleEventHandler {
	public string[] tagsToShow;
	public bool setPauseState;//if true, pause or unpause state based on value fo pauseState
	public bool pauseState;//new pause state to set, if setPauseState is true
	
	protected List<string> tags = new List<string>();
	
	void Awake(){
		// Copied once in Awake; later edits to tagsToShow aren't seen by onEvent.
		for (int i = 0; i < tagsToShow.Length; i++){
			tags.Add(tagsToShow[i]);
		}
	}
	
	public override void onEvent(SimpleGUIElement elem){
		// Elements without one of these tags are hidden.
		SimpleGUI.instance.showOnlyElementsWithTags(tags);
		
		if (setPauseState){
			if (pauseState){
				if (!GameMgr.instance.isGamePaused()){
					GameMgr.instance.pauseGame();
				}
			}
			else{
				if (GameMgr.instance.isGamePaused()){
					GameMgr.instance.unpauseGame();
				}
			}
		}
	}

}
