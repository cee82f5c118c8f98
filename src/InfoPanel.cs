using UnityEngine;
using System.Collections;

//Info panel that pops up blocking all input, with a message and ok button at the center of the screen.
//has a method to dismiss the panel and unfreeze the user.
public class InfoPanel : SimpleEventHandler {
	public static InfoPanel instance;
	
	public SimpleText txt;
	public SimpleGUIElement elemTitle;
	public SimpleQuad hilightQuad;
	
	public SimpleGUIElement elemBtnOK;
	
	void Start(){
		instance = this;
	}
	
	public override void onEvent(SimpleGUIElement elem){
		if (elem.elemData1 == "OK"){
			hideInfoMessage();
		}
	}
	
	public void showInfoMessage(string title, string s){
		showInfoMessage(title, s, true);
	}
	
	public void showInfoMessage(string title, string s, bool showOK){
		elemTitle.setLabelText(title);
		txt.setText(s);
		// The panel is shown through the GuiInfo tag; the OK button is shown separately so it can
		// be left out.
		SimpleGUI.instance.showElementsWithTag("GuiInfo");
		
		if (showOK){
			elemBtnOK.show();
		}
	}
	
	
	public void hideInfoMessage(){
		// Hides the tagged group only if it is showing; the OK button is always hidden.
		if (txt.isEnabled){
			SimpleGUI.instance.hideElementsWithTag("GuiInfo");
		}
		
		elemBtnOK.hide();
	}
	
	public bool isShown(){
		if (txt.isEnabled){
			return(true);
		}
		else{
			return(false);
		}
	}
	
	public void showHilight(Vector2 relPos, bool flash){
		hilightQuad.setPositionGuiRelative(relPos);
		
		//do the flash
		if (flash){
			print ("*********running coroutine do Flash");
			// Started by name, so a new flash request replaces the running one.
			StopCoroutine("doFlash");
			StartCoroutine("doFlash");
		}
	}
	
	public void hideHilight(){
		// Moved to (-1, -1) to put it off-screen rather than hiding it.
		hilightQuad.setPositionGuiRelative(new Vector2(-1, -1));
	}
	
	protected IEnumerator doFlash(){
		
		yield return new WaitForSeconds(1.0f);
		
		print ("***********running doFlash");
		bool done = false;
		while (!done){
			// The loop ends only when the quad is disabled; moving it off-screen keeps it
			// flashing.
			if (!hilightQuad.isEnabled){
				print ("flash is done, hilight is not enabled");
				done = true;
				yield return null;
			}
			else{
                // Flashes on real time, so it keeps going while the game is paused; the color
                // cycles white to red every 2 seconds.
                hilightQuad.setColor(Color.Lerp(Color.white, Color.red, Mathf.PingPong(Time.realtimeSinceStartup, 1.0f)));
                hilightQuad.updateMesh();
				yield return null;
			}
			
			
		}

	}
	
	
}
