/*
 * Draws the launcher's immediate-mode screens, so each method runs once per GUI event and a button
 * press shows up as a true return. The shared state field picks the screen: Settings sets 1 and
 * Back sets 0. initSettings must run before showSettings, because it builds the three combo boxes
 * that showSettings reads; every changed choice is saved to PlayerPrefs and applied at once.
 */
using UnityEngine;

// The launcher screens: main (Play, Settings, Quit) and settings (resolution, quality, window).
public partial class GuiLauncher
{
	public string levelBoot = "Logo";
	
	// the stored quality 0..2 stands for quality levels 3..5 (as LogoInit reads it)
	protected static int QUALITY_BASE = 3;
	protected static int NUM_QUALITY = 3;
	
	//------------------------------------------
	protected void showMain()
	{
		screenCenter = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		// Buttons are centered horizontally and stacked 80 pixels apart, starting 110 above
		// center; on a 1080-pixel-high screen their tops are at 430, 510 and 590.
		Rect r = new Rect(screenCenter.x - optionSize.x * 0.5f, screenCenter.y - 110, optionSize.x, comboHeight);
		
		if (GUI.Button(r, "Play", customButton)) {
			Application.LoadLevel(levelBoot);
		}
		r.y += 80;
		if (GUI.Button(r, "Settings", customButton)) {
			initSettings();
			state = 1;
		}
		r.y += 80;
		if (GUI.Button(r, "Quit", customButton)) {
			Application.Quit();
		}
	}
	
	//------------------------------------------
	protected void showSettings()
	{
		int i = comboBoxScreenRez.Show();
		if (i != selectedRez) {
			selectedRez = i;
			PlayerPrefs.SetInt(CONFIG_RESOLUTION, i);
			// The current window choice is passed along, so a size change keeps the chosen
			// full-screen or windowed mode.
			Screen.SetResolution(rez[i].width, rez[i].height, selectedWindow == 1);
			StartCoroutine(doCalcRects());
		}
		
		i = comboBoxQuality.Show();
		if (i != selectedQuality) {
			selectedQuality = i;
			PlayerPrefs.SetInt(CONFIG_QUALITY, i);
			// Choice 1 becomes quality level 4; true also applies the expensive changes such as
			// anti-aliasing.
			QualitySettings.SetQualityLevel(QUALITY_BASE + i, true);
		}
		
		i = comboBoxWindow.Show();
		if (i != selectedWindow) {
			selectedWindow = i;
			PlayerPrefs.SetInt(CONFIG_FULLSCREEN, i);
			Screen.SetResolution(Screen.width, Screen.height, i == 1);
			StartCoroutine(doCalcRects());
		}
		
		if (GUI.Button(new Rect(optionStart.x, optionStart.y + 80 * 3, comboWidth, comboHeight), "Back", customButton)) {
			state = 0;
		}
	}
	
	//------------------------------------------
	// builds the three combo boxes once, showing the current settings
	protected void initSettings()
	{
		// comboBoxWindow is built last, so its presence means all three boxes exist; later visits
		// reuse them and keep their selections.
		if (comboBoxWindow != null) {
			return;
		}
		
		rez = Screen.resolutions;
		comboBoxContentRez = new GUIContent[rez.Length];
		// Falls back to the last entry when the current size is not in the list; Unity lists
		// resolutions from the smallest, so that entry is the largest.
		selectedRez = rez.Length - 1;
		for (int i = 0; i < rez.Length; i++) {
			comboBoxContentRez[i] = new GUIContent(rez[i].width + " x " + rez[i].height);
			if (rez[i].width == Screen.width && rez[i].height == Screen.height) {
				selectedRez = i;
			}
		}
		
		comboBoxContentQuality = new GUIContent[NUM_QUALITY];
		for (int i = 0; i < NUM_QUALITY; i++) {
			comboBoxContentQuality[i] = new GUIContent(QualitySettings.names[QUALITY_BASE + i]);
		}
		// The stored value indexes the three quality entries in makeComboBox, so it must lie in
		// 0..2.
		selectedQuality = PlayerPrefs.GetInt(CONFIG_QUALITY, 2);
		
		comboBoxContentWindow = new GUIContent[] { new GUIContent("Window"), new GUIContent("Full Screen") };
		selectedWindow = 0;
		if (Screen.fullScreen) {
			selectedWindow = 1;
		}
		
		comboBoxScreenRez = makeComboBox(comboBoxContentRez, selectedRez);
		comboBoxQuality = makeComboBox(comboBoxContentQuality, selectedQuality);
		comboBoxWindow = makeComboBox(comboBoxContentWindow, selectedWindow);
		calcRects();
	}
	
	protected ComboBox makeComboBox(GUIContent[] content, int selected)
	{
		ComboBox box = new ComboBox(new Rect(0, 0, comboWidth, comboHeight), content[selected], content, customButton, "box", customList);
		box.SelectedItemIndex = selected;
		box.texArrowUp = texArrowUp;
		box.texArrowDown = texArrowDown;
		return box;
	}
}
