using UnityEngine;

[AddComponentMenu("SimpleGUI/BtnManageElements")]
public class BtnManageElements : SimpleEventHandler {
	public SimpleGUIElement[] elementsToShow;
	public SimpleGUIElement[] elementsToHide;
	public bool setPauseState;//if true, pause or unpause state based on value fo pauseState
	public bool pauseState;//new pause state to set, if setPauseState is true
	
	void Start(){
		
	}
	
	public override void onEvent(SimpleGUIElement elem){
		// Shows first, then hides; an element in both arrays ends up hidden.
		for (int i = 0; i < elementsToShow.Length; i++){
			if (!elementsToShow[i].isEnabled){
				elementsToShow[i].show();
			}
		}
		for (int i = 0; i < elementsToHide.Length; i++){
			if (elementsToHide[i].isEnabled){
				elementsToHide[i].hide();
			}
		}
		// Pause is only changed when it differs from the wanted state, so repeat presses don't
		// pause or unpause twice.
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
