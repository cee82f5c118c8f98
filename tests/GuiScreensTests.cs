/*
 * Drives the game's screens built on SimpleGUI and IMGUI: GUIEffectBasic effects, GuiFader,
 * ComboBox and GuiLauncher, InfoPanel, key rebinding through CaptureKeyPanel, the options sliders
 * and toggles, BtnLoadLevel and GuiConfirmDialog. el builds elements that tests configure and wire
 * together through objHandler or tags, then activate with Scene.on, and one frame runs before any
 * input. IMGUI screens are clicked with guiClick, while SimpleGUI screens use Scene.click and
 * Scene.drag. PlayerPrefs values and static options on GameMgr and MyGameMgr are set before
 * Scene.gui when a test needs them read at startup.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GuiScreensTests : GameTest
{
	// A GUI element under the root, shown or hidden at start, with a tag when asked; still inactive.
	static T el<T>(string name, float x, float y, string tag = null, bool shown = true, string label = null) where T : SimpleGUIElement
	{
		// Every element gets the same 2 x 0.5 size, and the optional label is passed through to
		// Scene.element.
		T e = Scene.element<T>(name, new Vector2(x, y), new Vector2(2f, 0.5f), null, label);
		// The tag goes on the GameObject, which is what the tag-based show and hide calls select
		// on.
		if (tag != null) e.gameObject.tag = tag;
		// Sets the starting visibility, which applies once the element is activated.
		e.isEnabled = shown;
		return e;
	}

	// An IMGUI mouse release at a GUI point (y down), handled in the next frame's OnGUI.
	static void guiClick(float x, float y) { Host.guiEvent(EventType.MouseUp, new Vector2(x, y)); Host.frame(); }

	public class ComboOwner : MonoBehaviour
	{
		public ComboBox box;
		public int picked;
		/// <summary>
		/// Show runs on every OnGUI call, so picked always holds the index it returned most
		/// recently.
		/// </summary>
		void OnGUI() { picked = box.Show(); }
	}

	public class Replies : SimpleEventHandler
	{
		public List<string> got = new List<string>();
		public object data;
		/// <summary>
		/// Logs the sender's elemData1, which is the reply name set on a button or passed to a
		/// dialog, and keeps only the latest data object.
		/// </summary>
		public override void onEvent(SimpleGUIElement e) { got.Add(e.elemData1); data = e.getDataObject(); }
	}

	[Fact]
	public void guiEffectOnShowSetsUvsColourPositionThenMovesAndPlaysItsSoundLate()
	{
		Scene.gui();
		SimpleQuad q = el<SimpleQuad>("Glow", 0.5f, 0.5f, null, false);
		// With UV_2 selected the mesh takes uv2LL as its lower-left UV and uv2LL + uvSize as its
		// opposite corner: (0.5, 0) and (1, 1).
		q.uv2LL = new Vector2(0.5f, 0f);
		q.uvSize = new Vector2(0.5f, 1f);
		GUIEffectBasic fx = q.gameObject.AddComponent<GUIEffectBasic>();
		fx.doUpdateUVs = true; fx.uvSet = GUIEffectBasic.UvSet.UV_2;
		fx.doSetMeshColor = true; fx.targetColor = Color.red;
		fx.doSetPos = true; fx.targetPos = new Vector2(0.2f, 0.3f);
		// The Animate position op with vPos2 (1, 0, 0) moves the quad one world unit to the right
		// after the set position.
		fx.positionOp = TransformAnimator.TransformOp.Animate; fx.vPos2 = new Vector3(1f, 0f, 0f);
		fx.doSound = true; fx.soundDelayTime = 0.1f; fx.soundClip = AudioClip.Create("click", 100, 1, 44100, false, false);
		q.effectShow = fx;
		Scene.on(q.gameObject);
		Host.frame();
		q.show(true);
		Mesh m = q.GetComponent<MeshFilter>().mesh;
		Assert.Equal(new Vector2(0.5f, 0f), m.uv[0]);
		Assert.Equal(new Vector2(1f, 1f), m.uv[2]);
		Assert.Equal(Color.red, m.colors[0]);
		Assert.Equal(new Vector2(0.2f, 0.3f), q.relPos);
		// The sound must still be silent after 3 frames and playing by frame 23, because of the
		// 0.1 s delay.
		Host.frames(3);
		Assert.False(q.GetComponent<AudioSource>().isPlaying);
		Host.frames(20);
		Assert.True(q.GetComponent<AudioSource>().isPlaying);
		q.calcScreenRect();
		Assert.Equal(0.2f * 1280 + 72f, q.r.getCenter().x, 0.5f);	// 1 world unit = 72 px on the 720 px GUI camera
		noErrors();
	}

	/// <summary>
	/// Running an effect directly leaves relPos unchanged at first, and by the end the colour
	/// sequence, the path and the scale have all reached their last values.
	/// </summary>
	[Fact]
	public void guiEffectAnimatesColoursPathAndScale()
	{
		Scene.gui();
		SimpleQuad q = el<SimpleQuad>("Badge", 0.5f, 0.5f);
		GUIEffectBasic fx = q.gameObject.AddComponent<GUIEffectBasic>();
		fx.doAnimateColor = true; fx.animColors = new Color[] { Color.red, Color.blue }; fx.animColorTimes = new float[] { 0.1f, 0.1f };
		fx.doAnimateToPos = true; fx.animPositions = new Vector2[] { new Vector2(0.3f, 0.5f), new Vector2(0.3f, 0.2f) }; fx.animTimes = new float[] { 0.1f, 0.1f };
		fx.scaleOp = TransformAnimator.TransformOp.Animate; fx.vScale2 = new Vector3(2f, 2f, 1f);
		Scene.on(q.gameObject);
		Host.frame();
		fx.execute(q);
		Assert.Equal(new Vector2(0.5f, 0.5f), q.relPos);
		Host.frames(20);
		Assert.Equal(Color.blue, q.GetComponent<MeshFilter>().mesh.colors[0]);
		Assert.True(q.relPos == new Vector2(0.3f, 0.2f));
		Assert.Equal(new Vector3(2f, 2f, 1f), q.transform.localScale);
		noErrors();
	}

	[Fact]
	public void faderGoesOutAndBackReportingEachPhaseThenHides()
	{
		Scene.gui();
		SimpleQuad q = el<SimpleQuad>("BackgroundFade", 0.5f, 0.5f, null, false);
		GuiFader f = q.gameObject.AddComponent<GuiFader>();
		Scene.on(q.gameObject);
		Host.frame();
		List<int> phases = new List<int>();
		Color atTurn = Color.white;
		float timeTurn = 0f;
		// The callback saves the material colour and the time at phase 1, where the fade turns.
		f.startFade(Color.clear, Color.black, 0.4f, true, s => { phases.Add(s); if (s == 1) { atTurn = f.renderer.material.color; timeTurn = Time.time; } });
		Assert.True(q.isEnabled);
		Host.frames(40);
		Assert.Equal(new int[] { 0, 1, 2 }, phases);
		Assert.Equal(Color.black, atTurn);
		Assert.True(timeTurn < 0.3f);	// reverse splits the 0.4 s in two
		Assert.Equal(Color.clear, f.renderer.material.color);
		Assert.False(q.isEnabled);
		// Without reverse the fade stops at its end colour, and the quad stays hidden.
		f.startFade(Color.white, Color.black, 0.2f, false, null);
		Host.frames(20);
		Assert.Equal(Color.black, f.renderer.material.color);
		Assert.False(q.isEnabled);
		noErrors();
	}

	/// <summary>
	/// Opens the ComboBox, closes it with a click outside while keeping a preselection beyond the
	/// first page, then scrolls the list and picks a row.
	/// </summary>
	[Fact]
	public void comboBoxOpensScrollsPicksAndKeepsAPreselectionPastTheFirstPage()
	{
		GUIContent[] items = new GUIContent[20];
		for (int i = 0; i < items.Length; i++) items[i] = new GUIContent("item" + i);
		ComboOwner o = Scene.on(Scene.make("Owner")).AddComponent<ComboOwner>();
		o.box = new ComboBox(new Rect(100, 100, 150, 60), items[0], items, "list");
		o.box.SelectedItemIndex = 11;	// rows 2..11 shown
		// Clicks the centre of the box's 150 x 60 rectangle to open the list.
		guiClick(175, 130);
		Host.frames(11);
		guiClick(20, 20);	// a click outside closes the list
		Assert.Equal(11, o.picked);
		guiClick(175, 130);
		guiClick(420, 480);	// down arrow: rows 3..12
		Host.frames(11);
		// Aims at the middle of the fourth 40-pixel row below the box's top; with rows 3 to 12
		// shown, that row is item 6.
		guiClick(325, 100 + 40 * 3 + 20);
		Assert.Equal(6, o.picked);
		noErrors();
	}

	[Fact]
	public void launcherSettingsStoreTheChoicesAndPlayBootsAtTheChosenQuality()
	{
		Host.setResolutions(new Resolution { width = 1024, height = 576 }, new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 });
		Scene.on(Scene.make("Launcher")).AddComponent<GuiLauncher>();
		guiClick(640, 360);	// Settings
		guiClick(715, 326); Host.frames(11); guiClick(865, 316);	// quality, first row: "Good"
		guiClick(715, 406); Host.frames(11); guiClick(865, 436);	// window, second row: "Full Screen"
		guiClick(715, 246); Host.frames(11); guiClick(865, 316);	// resolution, third row
		// The stored values are row indices of the three drop-downs: first, second and third.
		Assert.Equal(0, PlayerPrefs.GetInt(GuiLauncher.CONFIG_QUALITY, -1));
		Assert.Equal(1, PlayerPrefs.GetInt(GuiLauncher.CONFIG_FULLSCREEN, -1));
		Assert.Equal(2, PlayerPrefs.GetInt(GuiLauncher.CONFIG_RESOLUTION, -1));
		Assert.True(Screen.fullScreen);
		Assert.Equal(1920, Screen.width);
		Host.frame();
		guiClick(1035, 594);	// Back, laid out again for 1920 x 1080
		// When the Logo level loads, the hook boots the game so the load chain can reach
		// StartGame_desktop.
		Host.onLoadLevel = level => { if (level == "Logo") Scene.boot(); };
		guiClick(960, 460);	// Play
		Host.frames(6);
		Assert.Equal("StartGame_desktop", Application.loadedLevelName);
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		noErrors();
	}

	[Fact]
	public void infoPanelShowsTheMessageAndOkClosesIt()
	{
		Scene.gui();
		GameObject p = Scene.make("InfoPanel");
		InfoPanel info = p.AddComponent<InfoPanel>();
		info.txt = el<SimpleText>("InfoText", 0.5f, 0.5f, "GuiInfo", false);
		info.elemTitle = el<SimpleQuad>("InfoTitle", 0.5f, 0.3f, "GuiInfo", false, "");
		SimplePushButton ok = el<SimplePushButton>("BtnOK", 0.5f, 0.7f, null, false, "OK");
		// objHandler routes the OK button's event to the InfoPanel's GameObject.
		ok.objHandler = p;
		ok.elemData1 = "OK";
		info.elemBtnOK = ok;
		foreach (SimpleGUIElement e in new SimpleGUIElement[] { info.txt, info.elemTitle, ok }) Scene.on(e.gameObject);
		Scene.on(p);
		Host.frame();
		InfoPanel.instance.showInfoMessage("Saved", "Game saved.");
		Assert.True(info.isShown());
		Assert.Equal("Game saved.", info.txt.text);
		Assert.Equal("Saved", info.elemTitle.textLabel.text);
		Scene.click(ok.r.getCenter());
		Assert.False(info.isShown());
		Assert.False(ok.isEnabled);
		InfoPanel.instance.showInfoMessage("Wait", "Loading", false);
		Assert.True(info.isShown());
		Assert.False(ok.isEnabled);
		noErrors();
	}

	[Fact]
	public void infoPanelHilightMovesAndFlashesAfterASecondUntilHidden()
	{
		Scene.gui();
		GameObject p = Scene.make("InfoPanel");
		InfoPanel info = p.AddComponent<InfoPanel>();
		info.hilightQuad = el<SimpleQuad>("Hilight", -1f, -1f);
		Scene.on(info.hilightQuad.gameObject);
		Scene.on(p);
		Host.frame();
		info.showHilight(new Vector2(0.3f, 0.4f), true);
		Assert.Equal(new Vector2(0.3f, 0.4f), info.hilightQuad.relPos);
		Host.frames(40);
		Assert.Equal(Color.white, info.hilightQuad.color);
		Host.frames(20);
		Assert.NotEqual(Color.white, info.hilightQuad.color);
		info.hideHilight();
		Assert.Equal(new Vector2(-1f, -1f), info.hilightQuad.relPos);
		// Once the quad is hidden, its colour must stay fixed across the next ten frames.
		info.hilightQuad.hide(true);
		Host.frame();
		Color last = info.hilightQuad.color;
		Host.frames(10);
		Assert.Equal(last, info.hilightQuad.color);
		noErrors();
	}

	// The modal "press a key" panel: a full-screen TapCapture reporting to the CaptureKeyPanel.
	static TapCapture keyPanel()
	{
		GameObject p = Scene.make("CaptureKeyPanel");
		CaptureKeyPanel panel = p.AddComponent<CaptureKeyPanel>();
		panel.tapCaptureKey = el<TapCapture>("TapCaptureKey", 0.5f, 0.5f, "GuiAssignKey", false);
		// The capture element sends its event to the panel's GameObject, and starts hidden because
		// el gets shown false.
		panel.tapCaptureKey.objHandler = p;
		Scene.on(panel.tapCaptureKey.gameObject);
		Scene.on(p);
		return panel.tapCaptureKey;
	}

	/// <summary>
	/// Holds the key for one frame and releases it for one frame.
	/// </summary>
	static void pressKey(KeyCode k) { Host.setKey(k, true); Host.frame(); Host.setKey(k, false); Host.frame(); }

	[Fact]
	public void rebindingRowOpensThePanelAndTheNextKeyBecomesTheBinding()
	{
		Scene.gui();
		SimplePushButton jump = el<SimplePushButton>("BtnJump", 0.9f, 0.9f);
		jump.inputKey = KeyCode.Space;
		SimplePushButton row = el<SimplePushButton>("BtnKeyJump", 0.5f, 0.2f, null, true, "");
		BtnCaptureKey cap = row.gameObject.AddComponent<BtnCaptureKey>();
		cap.desc = "Jump";
		cap.btnKeyMap = new SimpleButton[] { jump };
		Scene.on(jump.gameObject);
		Scene.on(row.gameObject);
		TapCapture tap = keyPanel();
		Host.frame();
		Scene.click(row.r.getCenter());
		Assert.True(tap.isEnabled);
		Assert.True(SimpleGUI.instance.isModalElement(tap));
		pressKey(KeyCode.J);
		Assert.Equal(KeyCode.J, jump.inputKey);
		Assert.Equal((int)KeyCode.J, PlayerPrefs.GetInt("KEY_Jump"));
		// The label is desc, 19 spaces and the key's name.
		Assert.Equal("Jump" + new string(' ', 19) + "J", row.textLabel.text);
		Assert.False(tap.isEnabled);
		Assert.False(SimpleGUI.instance.isModalElement(tap));
		Scene.click(row.r.getCenter());
		pressKey(KeyCode.F1);	// not a valid key: the panel closes, the binding stays
		Assert.Equal(KeyCode.J, jump.inputKey);
		Assert.False(tap.isEnabled);
		noErrors();
	}

	[Fact]
	public void savedKeysLoadAtAwakeAndStickDirectionsRebindThroughThePanel()
	{
		PlayerPrefs.SetInt("KEY_Jump", (int)KeyCode.K);
		PlayerPrefs.SetInt("KEY_Left", (int)KeyCode.Q);
		Scene.gui();
		SimplePushButton jump = el<SimplePushButton>("BtnJump", 0.9f, 0.9f);
		SimplePushButton rowJump = el<SimplePushButton>("BtnKeyJump", 0.5f, 0.2f, null, true, "");
		BtnCaptureKey cap = rowJump.gameObject.AddComponent<BtnCaptureKey>();
		cap.desc = "Jump";
		cap.btnKeyMap = new SimpleButton[] { jump };
		VirtualStick stick = el<VirtualStick>("VirtualStick", 0.1f, 0.6f);
		SimplePushButton rowLeft = el<SimplePushButton>("BtnKeyLeft", 0.5f, 0.4f, null, true, "");
		BtnCaptureKeyVirtualStick capLeft = rowLeft.gameObject.AddComponent<BtnCaptureKeyVirtualStick>();
		capLeft.dir = BtnCaptureKeyVirtualStick.STICK_DIR.Left;
		capLeft.virtualStick = stick;
		foreach (SimpleGUIElement e in new SimpleGUIElement[] { jump, rowJump, stick, rowLeft }) Scene.on(e.gameObject);
		Assert.Equal(KeyCode.K, jump.inputKey);
		Assert.Equal(KeyCode.Q, stick.keyLeft);
		keyPanel();
		Host.frame();
		Scene.click(rowLeft.r.getCenter());
		pressKey(KeyCode.Z);
		Assert.Equal(KeyCode.Z, stick.keyLeft);
		// Only keyLeft changes; keyForward still holds W.
		Assert.Equal(KeyCode.W, stick.keyForward);
		Assert.Equal((int)KeyCode.Z, PlayerPrefs.GetInt("KEY_Left"));
		Assert.Equal("Left" + new string(' ', 19) + "Z", rowLeft.textLabel.text);
		Assert.Equal(KeyCode.K, jump.inputKey);
		noErrors();
	}

	/// <summary>
	/// Filled in by optionsScreen and read by the options tests that call it.
	/// </summary>
	SimpleSlider sens, diff, view, vol;
	SimplePushButton invert, fog;

	// The options screen (tag "GuiMenuOptions"): four sliders, the Invert Y and fog toggles.
	void optionsScreen(bool shown)
	{
		// All six controls carry the GuiMenuOptions tag, so tag-based show and hide treat them as
		// one screen.
		sens = el<SimpleSlider>("SliderSensitivity", 0.5f, 0.3f, "GuiMenuOptions", shown);
		diff = el<SimpleSlider>("SliderDifficulty", 0.5f, 0.4f, "GuiMenuOptions", shown);
		view = el<SimpleSlider>("SliderViewDistance", 0.5f, 0.5f, "GuiMenuOptions", shown);
		vol = el<SimpleSlider>("SliderVolume", 0.5f, 0.6f, "GuiMenuOptions", shown);
		invert = el<SimplePushButton>("BtnInvertY", 0.25f, 0.8f, "GuiMenuOptions", shown, "Invert Y");
		fog = el<SimplePushButton>("BtnFog", 0.75f, 0.8f, "GuiMenuOptions", shown, "Fog");
		sens.gameObject.AddComponent<BtnSensitivitySlider>();
		diff.gameObject.AddComponent<BtnDifficultySlider>();
		view.gameObject.AddComponent<BtnViewDistanceSlider>();
		vol.gameObject.AddComponent<BtnVolumeSlider>();
		invert.gameObject.AddComponent<BtnInvertYToggle>();
		fog.gameObject.AddComponent<BtnToggleFog>();
		foreach (SimpleGUIElement e in new SimpleGUIElement[] { sens, diff, view, vol, invert, fog }) Scene.on(e.gameObject);
	}

	[Fact]
	public void optionsButtonShowsTheOptionsWithSavedValuesAndCustomControlsReplacesThem()
	{
		// These options are stored before Scene.gui; view distance has no stored value, so its
		// slider shows the default.
		GameMgr.DEVICE_GEN = GameMgr.DEVICE_GEN2;
		MyGameMgr.optionInvertY = true;
		PlayerPrefs.SetFloat(MyGameMgr.OPTION_SENSITIVITY, 0.8f);
		PlayerPrefs.SetFloat(MyGameMgr.OPTION_DIFFICULTY, 0.6f);
		PlayerPrefs.SetFloat(MyGameMgr.OPTION_MUSIC_VOLUME, 0.9f);
		Scene.gui();
		optionsScreen(false);
		SimplePushButton opts = el<SimplePushButton>("BtnOptions", 0.5f, 0.1f);
		BtnGameOptions h = opts.gameObject.AddComponent<BtnGameOptions>();
		h.background = el<SimpleQuad>("Background", 0.2f, 0.1f, null, false);
		h.background2 = el<SimpleQuad>("Background2", 0.8f, 0.1f, null, false);
		SimplePushButton custom = el<SimplePushButton>("BtnCustomControls", 0.5f, 0.9f, "GuiMenuOptions", false);
		custom.gameObject.AddComponent<BtnCustomControls>();
		SimpleQuad layout = el<SimpleQuad>("ControlsLayout", 0.5f, 0.5f, "GuiCustomControls", false);
		foreach (SimpleGUIElement e in new SimpleGUIElement[] { opts, h.background, h.background2, custom, layout }) Scene.on(e.gameObject);
		Host.frame();
		Scene.click(opts.r.getCenter());
		Assert.False(opts.isEnabled);
		Assert.True(h.background.isEnabled && h.background2.isEnabled && sens.isEnabled);
		Assert.Equal(0.8f, sens.elemFloat);
		Assert.Equal(0.6f, diff.elemFloat);
		Assert.Equal(MyGameMgr.getViewDistanceDefault(), view.elemFloat);
		Assert.Equal(0.9f, vol.elemFloat);
		Assert.Equal("Invert Y: On", invert.textLabel.text);
		// Custom controls hides the options controls and the backgrounds, and shows the layout
		// tagged GuiCustomControls.
		Scene.click(custom.r.getCenter());
		Assert.True(layout.isEnabled);
		Assert.False(sens.isEnabled || custom.isEnabled || h.background.isEnabled);
		noErrors();
	}

	[Fact]
	public void optionsSlidersAndTogglesSaveWhatTheUserSets()
	{
		MyGameMgr.optionInvertY = false;
		RenderSettings.fog = false;
		Scene.gui();
		MusicMgr music = Scene.on(Scene.make("Music")).AddComponent<MusicMgr>();
		optionsScreen(true);
		Host.frame();
		foreach (SimpleSlider s in new SimpleSlider[] { sens, diff, view, vol })
		{
			RectLL r = s.r;
			// The drag ends at 80% of the track width; the assertion below only requires a value
			// above 0.6.
			Scene.drag(r.getCenter(), new Vector2(r.left + r.getWidth() * 0.8f, r.getCenter().y));
			Assert.True(s.elemFloat > 0.6f);
		}
		Assert.Equal(sens.elemFloat, PlayerPrefs.GetFloat(MyGameMgr.OPTION_SENSITIVITY));
		Assert.Equal(diff.elemFloat, PlayerPrefs.GetFloat(MyGameMgr.OPTION_DIFFICULTY));
		Assert.Equal(view.elemFloat, PlayerPrefs.GetFloat(MyGameMgr.OPTION_VIEW_DISTANCE));
		Assert.Equal(vol.elemFloat, PlayerPrefs.GetFloat(MyGameMgr.OPTION_MUSIC_VOLUME));
		Assert.Equal(vol.elemFloat, music.audio.volume);
		// One click on Invert Y turns it on, saves 1, sets the static flag and updates the label.
		Scene.click(invert.r.getCenter());
		Assert.Equal(1, PlayerPrefs.GetInt(MyGameMgr.OPTION_INVERT_Y, 0));
		Assert.True(MyGameMgr.optionInvertY);
		Assert.Equal("Invert Y: On", invert.textLabel.text);
		Scene.click(fog.r.getCenter());
		Assert.True(RenderSettings.fog);
		Scene.click(fog.r.getCenter());
		Assert.False(RenderSettings.fog);
		noErrors();
	}

	[Fact]
	public void loadLevelButtonLoadsAfterItsDelayInGuiTimeEvenWhilePaused()
	{
		Scene.gui();
		SimplePushButton b = el<SimplePushButton>("BtnTown", 0.5f, 0.5f);
		BtnLoadLevel h = b.gameObject.AddComponent<BtnLoadLevel>();
		h.levelName = "Town";
		h.delayTime = 0.5f;
		Scene.on(b.gameObject);
		string loaded = null;
		Host.onLoadLevel = level => loaded = level;
		Host.frame();
		// The game is paused, yet 20 frames are not enough for the load and 30 are.
		Time.timeScale = 0f;
		Scene.click(b.r.getCenter());
		Host.frames(20);
		Assert.Null(loaded);
		Host.frames(10);
		Assert.Equal("Town", loaded);
		noErrors();
	}

	[Fact]
	public void confirmDialogPassesTheReplyWithItsDataAndBlocksOtherInputMeanwhile()
	{
		RenderSettings.fog = false;
		Scene.gui();
		GameObject d = Scene.make("ConfirmDialog");
		GuiConfirmDialog dlg = d.AddComponent<GuiConfirmDialog>();
		dlg.txtMessage = el<SimpleText>("ConfirmText", 0.5f, 0.4f, null, false);
		dlg.btnConfirm = el<SimplePushButton>("BtnYes", 0.35f, 0.6f, null, false, "Yes");
		dlg.btnCancel = el<SimplePushButton>("BtnNo", 0.65f, 0.6f, null, false, "No");
		dlg.btnConfirm.objHandler = dlg.btnCancel.objHandler = d;
		SimplePushButton other = el<SimplePushButton>("BtnFog", 0.5f, 0.9f);
		other.gameObject.AddComponent<BtnToggleFog>();
		foreach (SimpleGUIElement e in new SimpleGUIElement[] { dlg.txtMessage, dlg.btnConfirm, dlg.btnCancel, other }) Scene.on(e.gameObject);
		Scene.on(d);
		Replies asker = Scene.on(Scene.make("Asker")).AddComponent<Replies>();
		Host.frame();
		object item = new object();
		// The last argument is the delay during which the Yes and No buttons ignore clicks.
		dlg.showConfirmDialog(asker, true, "Drop this item?", item, "DropItemConfirm", "DropCancel", 0.5f);
		Assert.Equal("Drop this item?", dlg.txtMessage.text);
		Scene.click(dlg.btnConfirm.r.getCenter());	// within the delay: ignored
		Scene.click(other.r.getCenter());	// modal: ignored
		Assert.Empty(asker.got);
		Assert.False(RenderSettings.fog);
		// After the delay the cancel click sends "DropCancel" with the item to the asker and
		// closes the dialog.
		Host.frames(25);
		Scene.click(dlg.btnCancel.r.getCenter());
		Assert.Equal(new string[] { "DropCancel" }, asker.got);
		Assert.Same(item, asker.data);
		Assert.False(dlg.isDialogEnabled());
		// With the dialog closed the fog button responds again.
		Scene.click(other.r.getCenter());
		Assert.True(RenderSettings.fog);
		noErrors();
	}
}
