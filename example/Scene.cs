// The host's part of the scenes: it creates the objects and Inspector values that the game's scene files would hold.
// Each object is built inactive and switched on when its fields are set, as a loaded scene wakes up.
using System;
using UnityEngine;

public static class Scene
{
	public static Material blankMaterial() { return new Material(Shader.Find("Unlit/Texture")) { mainTexture = new Texture2D(64, 64) }; }

	public static GameObject make(string name) { return make(name, null); }

	public static GameObject make(string name, Transform parent)
	{
		GameObject o = new GameObject(name);
		o.SetActive(false);
		if (parent != null) o.transform.parent = parent;
		return o;
	}

	public static GameObject on(GameObject o) { o.SetActive(true); return o; }

	// The GUI root: the orthographic GUI camera under it, and a text prefab per TextStyle.
	public static SimpleGUI gui()
	{
		GameObject root = make("SimpleGUI");
		make("GuiCamera", root.transform).AddComponent<Camera>();
		on(root.transform.GetChild(0).gameObject);
		GameObject text = make("TextPrefab");
		UnityEngine.Object.DontDestroyOnLoad(text);	// a prefab is an asset: scene loads leave it
		text.AddComponent<TextMesh>();
		text.AddComponent<MeshRenderer>().sharedMaterial = blankMaterial();
		on(text);
		SimpleGUI g = root.AddComponent<SimpleGUI>();
		g.textPrefabs = new GameObject[] { text, text, text };
		on(root);
		return g;
	}

	// A GUI element of type T under the GUI root (or a parent element), with a label when asked.
	public static T element<T>(string name, Vector2 relPos, Vector2 size) where T : SimpleGUIElement { return element<T>(name, relPos, size, null, null); }

	public static T element<T>(string name, Vector2 relPos, Vector2 size, Transform parent) where T : SimpleGUIElement { return element<T>(name, relPos, size, parent, null); }

	public static T element<T>(string name, Vector2 relPos, Vector2 size, Transform parent, string label) where T : SimpleGUIElement
	{
		if (parent == null && SimpleGUI.instance != null) parent = SimpleGUI.instance.transform;
		GameObject o = make(name, parent);
		T e = o.AddComponent<T>();
		e.relPos = relPos;
		e.isEnabled = true;
		SimpleGUIMesh m = e as SimpleGUIMesh;
		if (m != null) { m.size = size; m.mat = blankMaterial(); m.uvSize = Vector2.one; }
		if (label != null)
		{
			GameObject t = make(name + "Label", o.transform);
			e.textLabel = t.AddComponent<SimpleText>();
			e.textLabel.isEnabled = true;
			on(t);
		}
		return e;
	}

	// The game level's managers: the cameras and anchors MyGameMgr looks up, the fade, the player, the music and MyGameMgr.
	public static MyGameMgr game()
	{
		GameObject cam = make("MainCamera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		on(cam);
		foreach (string n in new string[] { "CameraCapture", "CameraPostGui" }) on(make(n)).AddComponent<Camera>();
		foreach (string n in new string[] { "tPostGuiCamPlayer", "tPostGuiCamWorldMap", "SwipeLook" }) on(make(n));
		GameObject.Find("SwipeLook").AddComponent<SwipeLook>();
		GameObject icons = make("GameIconMgr");
		icons.AddComponent<IconConfigMgr>().iconMaterial = blankMaterial();
		on(icons);
		SimpleQuad fade = element<SimpleQuad>("BackgroundFade", new Vector2(0.5f, 0.5f), new Vector2(20f, 12f));
		fade.isEnabled = false;
		GuiFader fader = fade.gameObject.AddComponent<GuiFader>();
		on(fade.gameObject);
		on(make("FadeMgr")).AddComponent<GuiFadeMgr>().fader = fader;	// the fade out of travel
		GameObject player = make("Player");
		player.AddComponent<CharacterController>();
		GameActorPlayer p = player.AddComponent<GameActorPlayer>();
		p.gameModelThird = p.gameModelEquip = on(make("Model", player.transform)).AddComponent<GameModel>();
		cam.transform.parent = on(make("LookTarget", player.transform)).transform;	// FpsLook's target, the camera under it
		on(player);
		on(make("CameraMgr")).AddComponent<CameraMgr>().camMain = cam.camera;
		on(make("WarmupCam")).AddComponent<Camera>().gameObject.AddComponent<WarmupCam>();
		GameObject mgr = make("GameMgr");
		mgr.AddComponent<AudioSource>();
		mgr.AddComponent<MusicMgr>();
		MyGameMgr g = mgr.AddComponent<MyGameMgr>();
		GameObject bar = make("Progress", SimpleGUI.instance.transform);	// the GUI holds the load bar
		bar.AddComponent<GUITexture>();
		g.progress = bar.AddComponent<ProgressBarGuiTexture>();
		on(bar);
		g.elemGameMessage = element<SimpleQuad>("GameMessage", new Vector2(0.5f, 0.1f), new Vector2(2f, 0.5f), null, "");
		on(g.elemGameMessage.gameObject);
		on(mgr);
		return g;
	}

	// The options screen of the start level: the Auto Run toggle and the music volume slider.
	public static void options(out SimplePushButton toggle, out SimpleSlider slider)
	{
		toggle = element<SimplePushButton>("BtnAutoRun", new Vector2(0.5f, 0.4f), new Vector2(3f, 0.8f), null, "Auto Run");
		toggle.gameObject.AddComponent<BtnAutoRunToggle>();
		on(toggle.gameObject);
		slider = element<SimpleSlider>("SliderVolume", new Vector2(0.5f, 0.6f), new Vector2(4f, 0.5f));
		slider.gameObject.AddComponent<BtnVolumeSlider>();
		on(slider.gameObject);
	}

	// The game's HUD (tagged MyGameMgr.TAG_GUI_GAME): the save button; the saved-games button, which pauses the game and
	// shows the saved-game list (a row per slot) with its Load button; the local map of the city's places, with a
	// region around the start. The list and the map are hidden.
	public static void hud(out SimplePushButton save, out SimplePushButton savedGames, out SimpleGUIContainer list, out SimplePushButton load)
	{
		Transform gui = SimpleGUI.instance.transform;
		save = element<SimplePushButton>("BtnSave", new Vector2(0.6f, 0.9f), new Vector2(1f, 0.5f), null, "Save");
		save.gameObject.AddComponent<BtnSaveGame>().txtGameSaved = on(make("Saved", gui)).AddComponent<SimpleText>();
		savedGames = element<SimplePushButton>("BtnSavedGames", new Vector2(0.75f, 0.9f), new Vector2(1f, 0.5f), null, "Saved Games");
		list = element<SimpleGUIContainer>("SavedGameList", new Vector2(0.1f, 0.1f), Vector2.zero);
		list.relSize = new Vector2(0.4f, 0.8f);
		list.enableSelection = true;
		list.isEnabled = false;
		for (int i = 0; i < 2; i++)
		{
			SimpleQuad row = element<SimpleQuad>("Slot" + i, Vector2.zero, new Vector2(2f, 0.5f), list.transform);
			row.anchorPoint = SimpleGUIElement.AnchorPoint.UPPER_LEFT;
			row.containerOrder = i;
			on(row.gameObject);
		}
		load = element<SimplePushButton>("BtnLoad", new Vector2(0.9f, 0.8f), new Vector2(1f, 0.5f), null, "Load");
		load.isEnabled = false;
		load.objHandler = list.gameObject;
		GuiGameList g = list.gameObject.AddComponent<GuiGameList>();
		g.txtInfo = on(make("Info", gui)).AddComponent<SimpleText>();
		g.elemLoadButton = load;
		BtnManageElements m = savedGames.gameObject.AddComponent<BtnManageElements>();
		m.elementsToShow = new SimpleGUIElement[] { list, load };
		m.elementsToHide = new SimpleGUIElement[0];
		m.setPauseState = m.pauseState = true;
		save.gameObject.tag = savedGames.gameObject.tag = MyGameMgr.TAG_GUI_GAME;
		foreach (SimpleGUIElement e in new SimpleGUIElement[] { save, savedGames, list, load }) on(e.gameObject);
		SimplePushButton btnMap = element<SimplePushButton>("BtnMap", new Vector2(0.9f, 0.9f), new Vector2(1f, 0.5f), null, "Map");
		BtnManageElements mapShow = btnMap.gameObject.AddComponent<BtnManageElements>();
		mapShow.elementsToShow = new SimpleGUIElement[] { localMap("aven_city_scaled").GetComponent<SimpleGUIContainer>() };
		mapShow.elementsToHide = new SimpleGUIElement[0];
		btnMap.gameObject.tag = MyGameMgr.TAG_GUI_GAME;
		on(btnMap.gameObject);
		region("Start", new Vector3(-50, 0, -50), new Vector3(50, 0, 50));
	}

	// A region of the local map: the world's x/z from min to max.
	public static void region(string name, Vector3 min, Vector3 max)
	{
		MapLocalRegion r = make(name).AddComponent<MapLocalRegion>();
		r.worldMin = min;
		r.worldMax = max;
		on(r.gameObject);
	}

	// The local map of the HUD, hidden, for a location group: its place labels are pooled buttons sending their
	// clicks to it.
	public static GuiMapLocalOverlay localMap(string groupId)
	{
		SimplePushButton label = element<SimplePushButton>("MapLabel", Vector2.zero, new Vector2(1f, 0.3f), null, "");
		label.useAutoLayout = false;
		label.transform.parent = null;	// the pool's prefab
		SimpleGUIContainer box = element<SimpleGUIContainer>("MapLocal", new Vector2(0.5f, 0.5f), Vector2.zero);
		box.isEnabled = false;
		box.gameObject.tag = MyGameMgr.TAG_GUI_GAME;
		box.prefabPoolGuiElement = label.gameObject;
		label.objHandler = box.gameObject;
		GuiMapLocalOverlay map = box.gameObject.AddComponent<GuiMapLocalOverlay>();
		map.groupId = groupId;
		map.mapElem = element<SimpleQuad>("MapImage", Vector2.zero, new Vector2(8f, 8f), box.transform);
		map.playerElem = element<SimpleQuad>("MapPlayer", Vector2.zero, new Vector2(0.3f, 0.3f), box.transform);
		map.questMarkerElem = element<SimpleQuad>("MapQuest", Vector2.zero, new Vector2(0.3f, 0.3f));
		map.elemTitle = element<SimpleText>("MapTitle", new Vector2(0.5f, 0.05f), Vector2.zero);
		foreach (SimpleGUIElement e in new SimpleGUIElement[] { map.mapElem, map.playerElem, map.questMarkerElem, map.elemTitle, box })
		{
			e.useAutoLayout = false;
			on(e.gameObject);
		}
		return map;
	}

	// The boot level: the object holding LogoInit.
	public static void boot() { on(make("Logo")).AddComponent<LogoInit>(); }

	// A mouse click at a screen point, over two frames.
	public static void click(Vector2 px)
	{
		Host.mousePosition = px;
		Host.setMouseButton(0, true);
		Host.frame();
		Host.setMouseButton(0, false);
		Host.frame();
	}

	// A mouse drag from one screen point to another.
	public static void drag(Vector2 from, Vector2 to)
	{
		int steps = 5;
		Host.mousePosition = from;
		Host.setMouseButton(0, true);
		Host.frame();
		for (int i = 1; i <= steps; i++)
		{
			Host.mousePosition = Vector2.Lerp(from, to, (float)i / steps);
			Host.frame();
		}
		Host.setMouseButton(0, false);
		Host.frame();
	}
}
