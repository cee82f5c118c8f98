/*
 * Shows a modal key-assignment panel for a BtnCaptureKey. When the tap capture element fires, it
 * hands that button the first valid key pressed this frame. showCaptureKeyPanel must run first
 * because it stores the button that onEvent writes to. Any event then closes the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class CaptureKeyPanel : SimpleEventHandler {
	public static CaptureKeyPanel instance;
	
	public TapCapture tapCaptureKey;

	
	protected BtnCaptureKey btnCapture;
	
	protected List<KeyCode> listValidKeys = new List<KeyCode>();
	
	void Start(){
		instance = this;
		// Steps through every KeyCode value numerically between Space and Alpha9, inclusive.
		for (KeyCode key = KeyCode.Space; key <= KeyCode.Alpha9; key++){
			addValidKey(key);
		}
		for (KeyCode key = KeyCode.A; key <= KeyCode.Z; key++){
			addValidKey(key);
		}
		addValidKey(KeyCode.Tab);
		addValidKey(KeyCode.UpArrow);
		addValidKey(KeyCode.DownArrow);
		addValidKey(KeyCode.LeftArrow);
		addValidKey(KeyCode.RightArrow);
		addValidKey(KeyCode.LeftShift);
		addValidKey(KeyCode.RightShift);
		addValidKey(KeyCode.LeftAlt);
		addValidKey(KeyCode.RightAlt);
		addValidKey(KeyCode.LeftControl);
		addValidKey(KeyCode.RightControl);
		
	}
	
	protected void addValidKey(KeyCode key){
		// Skips keys already listed, so a key added twice is stored once.
		if (!listValidKeys.Contains(key)){
			listValidKeys.Add(key);
		}
		
	}
	
	public override void onEvent(SimpleGUIElement elem){
		if (elem.elemData1 == "CaptureKey"){
			// List order decides which key wins when several go down in the same frame.
			foreach (KeyCode key in listValidKeys){
				if (Input.GetKeyDown(key)){
					btnCapture.setKey(key);
					break;
				}
			}
		}
		hideCaptureKeyPanel();
	}
		



	
	public void showCaptureKeyPanel(BtnCaptureKey btnCapture){
		this.btnCapture = btnCapture;
		SimpleGUI.instance.showElementsWithTag("GuiAssignKey");
		List<SimpleGUIElement> modalElements = new List<SimpleGUIElement>();
		modalElements.Add(tapCaptureKey);
		SimpleGUI.instance.setModalElements(modalElements);
	}
	
	public void hideCaptureKeyPanel(){
		SimpleGUI.instance.clearModal();
		SimpleGUI.instance.hideElementsWithTag("GuiAssignKey");
	}

}
