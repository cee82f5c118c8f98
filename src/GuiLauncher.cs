/*
 * Starts platform social authentication on Awake and sets AchievementMgr.isSocialActive from the
 * result. OnGUI draws showMain for state 0 and showSettings for state 1; any other state draws
 * nothing. calcRects places the resolution, quality and window combo boxes in a column that starts
 * at half the screen width and 30% of its height, 80 pixels apart. doCalcRects runs it once now
 * and once more on the next frame.
 */
using UnityEngine;
using System.Collections;

public partial class GuiLauncher : MonoBehaviour
{
	public GUIStyle customButton;
	public GUIStyle customList;
	
	
	public Texture texArrowUp;	// up arrow for options scroll box
	public Texture texArrowDown;	// down arrow for options scroll box
	

	//------------------------------------------
	protected int state;
	
	// combo box settings
	protected GUIContent[] comboBoxContentRez;
	protected ComboBox comboBoxScreenRez;
	
	protected GUIContent[] comboBoxContentQuality;
	protected ComboBox comboBoxQuality;
	
	protected GUIContent[] comboBoxContentWindow;
	protected ComboBox comboBoxWindow;	
	
	protected GUIStyle listStyle = new GUIStyle();
	protected Texture texBackgroundArea;
	
	protected Resolution[] rez;
	
	public int selectedRez;
	public int selectedQuality;
	public int selectedWindow;

	protected Vector2 screenCenter;
	
	private Vector2 optionStart = new Vector2(425,100);
	private Vector2 optionSize = new Vector2(150,500);	
	
	private int comboWidth = 150;
	private int comboHeight = 60;
	
	
	
	//------------------------------------------
	public static string CONFIG_QUALITY = "ConfigQuality";
	public static string CONFIG_RESOLUTION = "ConfigResolution";
	public static string CONFIG_FULLSCREEN = "ConfigFullscreen";	
	
	void Awake() {
		initSocial();
	}

	protected void calcRects() {			
		optionStart = new Vector2(Screen.width *0.5f, Screen.height*0.3f);				
		
		// Only comboBoxWindow is tested, so all three combo boxes must exist before it does. At
		// 1920x1080 the boxes sit at x 960 and y 324, 404 and 484.
		if (comboBoxWindow != null) {
			comboBoxScreenRez.rect = new Rect(optionStart.x,optionStart.y,comboWidth,comboHeight);
			comboBoxQuality.rect = new Rect(optionStart.x,optionStart.y+80,comboWidth,comboHeight);
			comboBoxWindow.rect = new Rect(optionStart.x,optionStart.y+(80*2),comboWidth,comboHeight);		
				
		}	
	}
	
	public void initSocial() {
		Social.localUser.Authenticate (ProcessAuthentication);
	}
	
	private void ProcessAuthentication (bool success) {
	    if (success) {
	    	// In the editor a successful login leaves isSocialActive as it was.
	    	if (!Application.isEditor) {
	    		Debug.Log ("Social user Authenticated");
				AchievementMgr.isSocialActive = true;
	    	}
	    }
	    else {
			AchievementMgr.isSocialActive = false;
		    Debug.Log ("Failed to authenticate");
		}
	}	
	
	void OnGUI()
	{
		if(state == 0) {
			showMain();
			return;
		}		
		else if (state == 1) {
			showSettings();
			return;
		}
	}
	
	protected IEnumerator doCalcRects() {
			calcRects();
			// yield return null resumes on the next frame, so doCalcRects must run through
			// StartCoroutine to reach the second call.
			yield return null;
			calcRects();
	}
}
