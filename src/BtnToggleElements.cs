using UnityEngine;

[AddComponentMenu("SimpleGUI/BtnToggleElements")]
public class BtnToggleElements : SimpleEventHandler {
	public SimpleGUIElement[] elements;
	public bool setPauseState;//if true, pause or unpause state based on value fo pauseState
	public bool pauseState;//new pause state to set, if setPauseState is true
	
	void Start(){
		
	}
	
	public override void onEvent(SimpleGUIElement elem){
		// Each element flips on its own, so mixed states stay mixed rather than all syncing.
		for (int i = 0; i < elements.Length; i++){
			if (!elements[i].isEnabled){
				elements[i].show();
			}
			else{
				elements[i].hide();
			}
		}
		
		// Applied after toggling, whatever state the elements ended in.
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
