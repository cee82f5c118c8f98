/*
 * Drives whole game levels frame by frame through Host and Scene to check the game core. The
 * covered parts are the GUI buttons that save, pause, toggle panels and quit, scene loading and
 * the debug start, the local map, timed messages, ground height, crime witnesses, world items,
 * range switching of NPCs, bullet time, the XP and skill formulas, and stored options. level()
 * resets the static game state that outlives each fact and builds a fresh GUI and game manager.
 * Elements are added inactive and switched on with Scene.on, and Host.frame() then runs their
 * startup before they are clicked. Clicks land on the centre of an element's rectangle, so buttons
 * are placed apart.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameCoreTests : GameTest
{
	// A game level (GUI root and managers) not yet run: add its elements, then Host.frame().
	static MyGameMgr level()
	{
		// These statics keep their values between facts, so every level starts unpaused, with no
		// cutscene, on slot 0 and with an NPC range of 60.
		GameMgr.isPaused = false;
		CutScene.cutSceneIsRunning = false;
		GameConfig.activeSlotIndex = 0;
		MyGameMgr.maxNpcRange = MyGameMgr.DEFAULT_NPC_RANGE = 60;
		Scene.gui();
		return Scene.game();
	}

	// A push button with handler T, inactive until Scene.on.
	static T button<T>(string name, float x, float y = 0.9f) where T : SimpleEventHandler
	{
		// The handler component goes on the button's own object, so the button's clicks reach it.
		return Scene.element<SimplePushButton>(name, new Vector2(x, y), new Vector2(1f, 0.5f)).gameObject.AddComponent<T>();
	}

	static SimpleQuad quad(string name, bool shown, string tag = "Untagged")
	{
		SimpleQuad q = Scene.element<SimpleQuad>(name, new Vector2(0.5f, 0.5f), Vector2.one);
		// The shown state is set before Scene.on, so the element starts in that state.
		q.isEnabled = shown;
		q.gameObject.tag = tag;
		Scene.on(q.gameObject);
		return q;
	}

	/// <summary>
	/// Clicks the centre of the element's rectangle r, so overlapping buttons would catch each
	/// other's clicks.
	/// </summary>
	static void click(Component c) { Scene.click(c.GetComponent<SimpleGUIElement>().r.getCenter()); }

	static GameActorNpc npc(string id, Vector3 pos)
	{
		GameObject o = Scene.make(id);
		o.transform.position = pos;
		// The NPC object is activated last, after ID and prefabName are set, so it starts with
		// both in place.
		o.AddComponent<CharacterController>();
		GameActorNpc n = o.AddComponent<GameActorNpc>();
		n.ID = id;
		n.prefabName = "Bandit";
		Scene.on(o);
		return n;
	}

	static GameObject box(string name, Vector3 pos, int layer)
	{
		GameObject o = Scene.make(name);
		o.transform.position = pos;
		o.layer = layer;
		o.AddComponent<BoxCollider>();
		return Scene.on(o);
	}

	/// <summary>
	/// Reads the number that follows the "FPS: " prefix of the text.
	/// </summary>
	static int fps(SimpleText t) { return int.Parse(t.text.Substring("FPS: ".Length)); }

	[Fact]
	public void fpsCounterShowsTheFramesOfEachSecond()
	{
		level();
		SimpleText txt = Scene.element<SimpleText>("Fps", new Vector2(0.1f, 0.1f), Vector2.zero);
		txt.gameObject.AddComponent<GuiFpsCounter>();
		Scene.on(txt.gameObject);
		Host.frames(55);
		// 55 frames at the default step cover more than a second. The count of the last whole
		// second is about 50, and the range allows one frame either way.
		Assert.InRange(fps(txt), 49, 51);
		// Twenty-five frames of 0.1 s each span 2.5 s, so the last whole second shows about 10.
		Host.frames(25, 0.1f);
		Assert.InRange(fps(txt), 9, 11);
		noErrors();
	}

	[Fact]
	public void saveButtonWritesTheTablesShowsSavedForOneAndAHalfSecondsAndTrimsTheSlot()
	{
		level();
		npc("bandit_1", new Vector3(5, 0, 0));
		BtnSaveGame save = button<BtnSaveGame>("BtnSave", 0.5f);
		save.txtGameSaved = Scene.element<SimpleText>("TxtSaved", new Vector2(0.5f, 0.5f), Vector2.zero);
		save.txtGameSaved.isEnabled = false;
		Scene.on(save.txtGameSaved.gameObject);
		Scene.on(save.gameObject);
		Host.frame();
		// The slot changes after the first frame, so the save below goes to slot 1.
		GameConfig.activeSlotIndex = 1;
		click(save);
		Assert.True(save.txtGameSaved.isEnabled);
		FileReadStream fs = FileMgr.getFileReadStream(FileMgr.getNewestSaveGameFilename(1));
		Hashtable npcs = null;
		// The save starts with a table count, followed by a name and a property table for each
		// table. Only the table named GameMgrDataTable is kept for the checks.
		for (int n = fs.readInt(); n > 0; n--)
		{
			string id = fs.readString();
			Hashtable t = fs.readPropertyTable();
			if (id == "GameMgrDataTable") npcs = t;
		}
		// That table lists the one NPC with the keys Npc.0.id and Npc.0.prefab.
		Assert.Equal(1, npcs["NpcCount"]);
		Assert.Equal("bandit_1", npcs["Npc.0.id"]);
		Assert.Equal("Bandit", npcs["Npc.0.prefab"]);
		Time.timeScale = 0;	// real time: it hides while paused too
		// After 70 frames the label is still shown and after 80 it is gone. With the default frame
		// step of 0.02 s, as in the FPS fact, that is 1.4 s and 1.6 s.
		Host.frames(70);
		Assert.True(save.txtGameSaved.isEnabled);
		Host.frames(10);
		Assert.False(save.txtGameSaved.isEnabled);
		// Four more saves are added to the one already made, yet the slot keeps only
		// MAX_SAVES_PER_SLOT files.
		for (int i = 0; i < 4; i++) click(save);
		Assert.Equal(GameState.MAX_SAVES_PER_SLOT, FileMgr.getSaveGameFilenameAll(1).Length);
		noErrors();
	}

	[Fact]
	public void manageElementsPausesIntoTheInventoryCameraAndUnpausesBack()
	{
		level();
		SimpleQuad hud = quad("Hud", true), panel = quad("Panel", false);
		BtnManageElements open = button<BtnManageElements>("BtnOpen", 0.2f), close = button<BtnManageElements>("BtnClose", 0.8f);
		open.elementsToShow = close.elementsToHide = new SimpleGUIElement[] { panel };
		open.elementsToHide = close.elementsToShow = new SimpleGUIElement[] { hud };
		// open pauses. close also sets the pause state, but with pauseState left false, so it
		// unpauses.
		open.setPauseState = open.pauseState = close.setPauseState = true;
		Scene.on(open.gameObject);
		Scene.on(close.gameObject);
		Host.frame();
		GameObject cam = Camera.main.gameObject;
		// The mode is set to First before pausing, so the unpause can be seen going back to it.
		CameraMgr.instance.cameraModeId = CameraMgr.Mode.First;
		click(open);
		Assert.True(panel.isEnabled && !hud.isEnabled && GameMgr.isPaused);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(CameraMgr.Mode.Inventory, CameraMgr.instance.cameraModeId);
		// The main camera is switched off only some frames after the pause, not during the click.
		Host.frames(2);
		Assert.False(cam.activeSelf);
		click(close);
		Assert.True(hud.isEnabled && !panel.isEnabled && !GameMgr.isPaused && cam.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(CameraMgr.Mode.First, CameraMgr.instance.cameraModeId);
		noErrors();
	}

	[Fact]
	public void toggleElementsFlipsEachElementAndPausesOnce()
	{
		level();
		SimpleQuad a = quad("A", true), b = quad("B", false);
		BtnToggleElements toggle = button<BtnToggleElements>("BtnToggle", 0.5f);
		toggle.elements = new SimpleGUIElement[] { a, b };
		// Each click sets the pause to true, but only the first one changes the state.
		toggle.setPauseState = toggle.pauseState = true;
		Scene.on(toggle.gameObject);
		Host.frame();
		CameraMgr.instance.cameraModeId = CameraMgr.Mode.First;
		click(toggle);
		Assert.True(!a.isEnabled && b.isEnabled && GameMgr.isPaused);
		click(toggle);
		Assert.True(a.isEnabled && !b.isEnabled && GameMgr.isPaused);
		GameMgr.instance.unpauseGame();
		Assert.Equal(CameraMgr.Mode.First, CameraMgr.instance.cameraModeId);	// paused once: the mode saved is still First
		noErrors();
	}

	[Fact]
	public void taggedElementsButtonShowsOnlyItsTagsAndSetsThePause()
	{
		level();
		SimpleQuad hud = quad("Hud", true, MyGameMgr.TAG_GUI_GAME), loot = quad("Loot", false, MyGameMgr.TAG_GUI_LOOT);
		BtnManageTaggedElements open = button<BtnManageTaggedElements>("BtnLoot", 0.2f), back = button<BtnManageTaggedElements>("BtnBack", 0.8f);
		open.tagsToShow = new string[] { MyGameMgr.TAG_GUI_LOOT };
		back.tagsToShow = new string[] { MyGameMgr.TAG_GUI_GAME, MyGameMgr.TAG_GUI_LOOT };
		// Both buttons carry the loot tag. open shows only that tag, so back stays enabled and can
		// still be clicked.
		open.gameObject.tag = back.gameObject.tag = MyGameMgr.TAG_GUI_LOOT;
		open.setPauseState = open.pauseState = back.setPauseState = true;
		Scene.on(open.gameObject);
		Scene.on(back.gameObject);
		Host.frame();
		click(open);
		Assert.True(loot.isEnabled && !hud.isEnabled && GameMgr.isPaused);
		Assert.Equal(CameraMgr.Mode.Inventory, CameraMgr.instance.cameraModeId);
		click(back);
		Assert.True(loot.isEnabled && hud.isEnabled && !GameMgr.isPaused);
		// The unpause returns to Third, the mode the camera had before the pause, because this
		// fact never sets a mode.
		Assert.Equal(CameraMgr.Mode.Third, CameraMgr.instance.cameraModeId);
		noErrors();
	}

	[Fact]
	public void inventoryButtonDoesNothingInTheWastelandIntro()
	{
		level();
		SimpleQuad hud = quad("Hud", true, MyGameMgr.TAG_GUI_GAME), inv = quad("Inventory", false, "GuiInventory");
		BtnShowInventory btn = button<BtnShowInventory>("BtnInventory", 0.5f);
		btn.tagsToShow = new string[] { "GuiInventory" };
		btn.setPauseState = btn.pauseState = true;
		Scene.on(btn.gameObject);
		Host.frame();
		// In this scene the click changes nothing, neither the panels nor the pause. In another
		// scene the same click works.
		GameActorPlayer.instance.currentScene = "wasteland_intro2";
		click(btn);
		Assert.True(hud.isEnabled && !inv.isEnabled && !GameMgr.isPaused);
		GameActorPlayer.instance.currentScene = "meadow";
		click(btn);
		Assert.True(!hud.isEnabled && inv.isEnabled && GameMgr.isPaused);
		noErrors();
	}

	// The confirm dialog of the game screen: its two buttons report to it.
	static GuiConfirmDialog dialog()
	{
		GameObject o = Scene.make("ConfirmDialog", SimpleGUI.instance.transform);
		GuiConfirmDialog d = o.AddComponent<GuiConfirmDialog>();
		d.txtMessage = Scene.element<SimpleText>("TxtConfirm", new Vector2(0.5f, 0.3f), Vector2.zero);
		d.btnConfirm = Scene.element<SimplePushButton>("BtnYes", new Vector2(0.3f, 0.5f), new Vector2(1f, 0.5f));
		d.btnCancel = Scene.element<SimplePushButton>("BtnNo", new Vector2(0.7f, 0.5f), new Vector2(1f, 0.5f));
		foreach (SimpleGUIElement e in new SimpleGUIElement[] { d.txtMessage, d.btnConfirm, d.btnCancel })
		{
			// The message and both buttons start hidden, and each button sends its clicks to the
			// dialog's object through objHandler.
			e.isEnabled = false;
			SimpleButton b = e as SimpleButton;
			if (b != null) b.objHandler = o;
			Scene.on(e.gameObject);
		}
		Scene.on(o);
		return d;
	}

	[Fact]
	public void returnToMainMenuAsksFirstAndLoadsTheMainMenuOnlyOnConfirm()
	{
		MyGameMgr g = level();
		GuiConfirmDialog dlg = dialog();
		BtnReturnToMainMenu quit = button<BtnReturnToMainMenu>("BtnQuit", 0.5f);
		Scene.on(quit.gameObject);
		Host.frame();
		// The game is paused before quitting, so the confirm can be seen unpausing it.
		g.pauseGame();
		string loaded = null;
		Host.onLoadLevel = delegate(string l) { loaded = l; };
		click(quit);
		Assert.True(dlg.isDialogEnabled());
		// The quit button only opens the dialog, so nothing is loaded until Confirm is clicked.
		Assert.Equal("Quit without saving?", dlg.txtMessage.text);
		Host.frames(50);	// the dialog takes no answer for 1 s
		click(dlg.btnCancel);
		Assert.False(dlg.isDialogEnabled());
		click(quit);
		Host.frames(50);
		// Clicking quit again and waiting loads nothing by itself.
		Assert.Null(loaded);
		click(dlg.btnConfirm);
		Assert.Equal("MainMenu", loaded);
		// After Confirm the main menu is loaded, the game is unpaused and the state is LOADING,
		// while the GUI instance stays.
		Assert.False(GameMgr.isPaused);
		Assert.Equal(MyGameMgr.GlobalState.LOADING, MyGameMgr.globalState);
		Assert.NotNull(SimpleGUI.instance);
		noErrors();
	}

	[Fact]
	public void loadSceneFreezesTimeWhileTheBarFillsAndTakesTheLowLevelOnGen1()
	{
		MyGameMgr g = level();
		Host.frame();
		string loaded = null;
		// Each load builds a fresh GUI and game manager, just as a newly loaded scene brings its
		// own.
		Host.onLoadLevel = delegate(string l) { loaded = l; Scene.gui(); Scene.game(); };
		// With the first device generation, "meadow" loads as "meadow_low". detectDeviceGen sets
		// the generation back afterwards.
		GameMgr.DEVICE_GEN = GameMgr.DEVICE_GEN1;
		g.loadScene("meadow");
		Host.frames(3);
		// Time stays frozen while the progress bar fills, and the bar is shown with some progress.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(g.progress.gameObject.activeSelf && g.progress.currentProgress > 0);
		Host.frames(20);
		GameMgr.detectDeviceGen();
		Assert.Equal("meadow_low", loaded);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(g.progress.gameObject.activeSelf);
		noErrors();
	}

	[Fact]
	public void loadSceneRestoresTimeWhenTheBarWentWithTheOldScene()
	{
		MyGameMgr g = level();
		Host.frame();
		// Here the bar goes away with the old scene, yet time is still set back to 1.
		Host.onLoadLevel = delegate(string l) { Scene.gui(); Scene.game(); };
		g.loadScene("snow_level");
		Host.frames(20);
		Assert.Equal(1f, Time.timeScale);
		noErrors();
	}

	[Fact]
	public void debugGameStartsThroughTheStartSceneAndComesBackWithItsStartValues()
	{
		List<string> loads = new List<string>();
		GameObject start = null;
		Host.onLoadLevel = delegate(string l)
		{
			// Every level load is recorded. The DebugStart object is added only when forest_level3
			// loads.
			loads.Add(l);
			Program.buildLevel(l);
			if (l != "forest_level3") return;
			start = Scene.make("DebugStart");
			start.transform.position = new Vector3(7, 1, 9);
			start.transform.rotation = Quaternion.Euler(0, 90, 0);
			start.AddComponent<Camera>();
			DebugGame d = start.AddComponent<DebugGame>();
			d.startLevel = 12;
			d.items = new string[] { "sword_iron", "shield_wood" };
			Scene.on(start);
		};
		Application.LoadLevel("forest_level3");
		Host.frames(10);
		// Loading forest_level3 goes through StartGame_desktop and then returns to forest_level3.
		Assert.Equal(new string[] { "forest_level3", "StartGame_desktop", "forest_level3" }, loads);
		GameActorPlayer p = GameActorPlayer.instance;
		// The player takes the position, facing, level and items of the DebugStart object.
		// DEBUG_GAME_START_SCENE is then cleared and the start object's camera is turned off.
		Assert.Equal(new Vector3(7, 1, 9), p.transform.position);
		Assert.Equal(90f, p.transform.eulerAngles.y, 3);
		Assert.Equal(12, p.level);
		Assert.Equal("forest_level3", p.currentScene);
		Assert.Equal(350, p.reputation);
		Assert.Equal(new string[] { "sword_iron", "shield_wood" }, p.inventory.getAllItems().Select(ii => ii.def.id));
		Assert.Null(GameConfig.DEBUG_GAME_START_SCENE);
		Assert.False(start.camera.enabled);
		noErrors();
	}

	static List<string> labels(SimpleGUIContainer c)
	{
		// Takes the labels of the enabled push buttons in sorted order, so the checks do not
		// depend on the order of the children.
		return c.listChildren.OfType<SimplePushButton>().Where(b => b.isEnabled).Select(b => b.textLabel.text).OrderBy(s => s).ToList();
	}

	[Fact]
	public void localMapListsTheGroupAndDoorsOfTheRegionAroundThePlayer()
	{
		level();
		GuiMapLocalOverlay map = Scene.localMap("forest_level3");
		SimpleGUIContainer box = map.GetComponent<SimpleGUIContainer>();
		SimpleText title = (SimpleText)map.elemTitle;
		Scene.region("Cellar", new Vector3(0, 0, 0), new Vector3(100, 0, 100));
		Scene.region("Tower", new Vector3(200, 0, 0), new Vector3(300, 0, 100));
		Scene.on(Scene.make("DoorCellar")).AddComponent<WorldDoorway>().showOnLocalMap = true;
		Scene.on(Scene.make("DoorHidden")).AddComponent<WorldDoorway>();
		Scene.on(Scene.make("ExitTower")).AddComponent<ZoneConnection>().showOnLocalMap = true;
		GameObject.Find("DoorCellar").transform.position = new Vector3(10, 0, 90);
		GameObject.Find("ExitTower").transform.position = new Vector3(250, 0, 50);
		GameActorPlayer player = GameActorPlayer.instance;
		// At (-50, -50) the player is inside neither region, and the title shows "Map
		// Unavailable".
		player.transform.position = new Vector3(-50, 0, -50);
		player.currentScene = "forest_level3";
		Host.frame();
		Assert.Equal("Map Unavailable", title.text);
		player.transform.position = new Vector3(50, 0, 50);
		player.questMgr.trackedQuestMarker = Scene.on(Scene.make("QuestTarget"));
		player.questMgr.trackedQuestMarker.transform.position = new Vector3(100, 0, 100);
		Host.frame();
		// The map is shown only after the player has moved into Cellar. One more frame fills in
		// the title and the buttons.
		box.show(true);
		Host.frame();
		Assert.Equal("The Old Forest", title.text);
		// DoorHidden is missing because its showOnLocalMap was left unset, and ExitTower is
		// missing because it lies outside Cellar.
		Assert.Equal(new List<string> { "DoorCellar", "Hunters Camp", "Ruined Tower" }, labels(box));
		Vector2 onScreen = box.relPos + map.playerElem.relPos;
		// At (50, 50), the middle of Cellar, the player's mark is drawn at (0.84, 0.16) on screen,
		// measured as the box position plus the mark's own offset.
		Assert.Equal(0.84f, onScreen.x, 3);
		Assert.Equal(0.16f, onScreen.y, 3);
		Assert.True(box.listChildren.Find(e => e.elemData2 == "DoorCellar").relPos.y < map.playerElem.relPos.y);	// north: above
		Assert.True(map.questMarkerElem.isEnabled);
		Assert.Equal(0.98f, map.questMarkerElem.relPos.x, 3);	// far off: held at the map's corner
		Assert.Equal(0.02f, map.questMarkerElem.relPos.y, 3);
		player.transform.position = new Vector3(250, 0, 50);
		Host.frames(6);
		Assert.True(box.isEnabled);
		// In Tower the list shows ExitTower in place of DoorCellar.
		Assert.Equal(new List<string> { "ExitTower", "Hunters Camp", "Ruined Tower" }, labels(box));
		noErrors();
	}

	[Fact]
	public void gameMessageShowsThenHidesAfterItsRealTime()
	{
		MyGameMgr g = level();
		Host.frame();
		// With time stopped, the message still counts down, so it runs on real time.
		Time.timeScale = 0;
		g.showMessage("The door is locked", 1f);
		Assert.True(g.elemGameMessage.isEnabled);
		Assert.Equal("The door is locked", g.elemGameMessage.textLabel.text);
		// The message was shown for 1 s. It is still up after 45 frames and gone after 55, and its
		// text is cleared when it hides.
		Host.frames(45);
		Assert.True(g.elemGameMessage.isEnabled);
		Host.frames(10);
		Assert.False(g.elemGameMessage.isEnabled);
		Assert.Equal("", g.elemGameMessage.textLabel.text);
		noErrors();
	}

	[Fact]
	public void worldHeightIsTheWorldGroundUnderThePointWithinReach()
	{
		MyGameMgr g = level();
		// The ground is 50 by 1 by 50 with its top face at 0, and it is the only collider on the
		// world layer.
		box("Ground", new Vector3(0, -0.5f, 0), MyGameMgr.LAYER_WORLD).transform.localScale = new Vector3(50, 1, 50);
		box("Crate", new Vector3(0, 3, 0), MyGameMgr.LAYER_DEFAULT);
		float h;
		int layer;
		Assert.True(g.getWorldHeight(new Vector3(0, 5, 0), out h));
		// The crate on the default layer is ignored, and the height comes out as 0.05 above the
		// ground's top.
		Assert.Equal(0.05f, h, 3);
		Assert.False(g.getWorldHeight(new Vector3(0, 25, 0), out h));	// the ray reaches 20 units down from 10 above
		// When nothing is hit, h is set to the y of the query point, which is 25 here.
		Assert.Equal(25f, h);
		Assert.False(g.getWorldHeight(new Vector3(0, -15, 0), out h));
		// The explicit overload with layerMaskWorldWithDefault finds the crate first and reports
		// the layer of the collider that was hit.
		Assert.True(g.getWorldHeight(10, new Vector3(0, 5, 0), 20, MyGameMgr.layerMaskWorldWithDefault, out h, out layer));
		Assert.Equal(MyGameMgr.LAYER_DEFAULT, layer);
		Assert.False(g.getWorldHeight(10, new Vector3(90, 5, 0), 20, MyGameMgr.layerMaskWorld, out h, out layer));
		// At x = 90 the point is past the 25-unit half-width of the ground, so nothing is hit and
		// the layer is -1.
		Assert.Equal(-1, layer);
	}

	[Fact]
	public void crimeIsWitnessedByFriendsWithinTenUnitsUnlessSneaking()
	{
		MyGameMgr g = level();
		GameObject friend = box("Friend", new Vector3(9, 0, 0), MyGameMgr.LAYER_FRIENDLY);
		box("Enemy", new Vector3(2, 0, 0), MyGameMgr.LAYER_ENEMY);
		Host.frame();
		// The friend at 9 units sees the crime. The enemy at 2 units stays throughout, and the
		// last check shows that it does not count as a witness.
		Assert.True(g.isCrimeWitnessed());
		GameActorPlayer.instance.isSneaking = true;
		Assert.False(g.isCrimeWitnessed());
		GameActorPlayer.instance.isSneaking = false;
		friend.transform.position = new Vector3(15, 0, 0);
		Assert.False(g.isCrimeWitnessed());
	}

	[Fact]
	public void createdWorldItemGetsItsModelAndDroppingGivesItPhysics()
	{
		level();
		Host.frame();
		GameObject sword = MyGameMgr.createWorldItem(ItemDefMgr.getItemDef("sword_iron"), new Vector3(1, 2, 3), Quaternion.identity);
		Assert.Equal("sword_iron", sword.GetComponent<WorldItem>().itemId);
		Assert.Equal(MyGameMgr.LAYER_WORLD_PHYSICS, sword.layer);
		Assert.Equal(new Vector3(1, 2, 3), sword.transform.position);
		Assert.NotNull(MyGameMgr.createWorldItem(ItemDefMgr.getItemDef("iap_gold2"), Vector3.zero, Quaternion.identity));	// only a GUI model
		sword.transform.localScale = new Vector3(0.1f, 1f, 0.1f);
		MyGameMgr.dropWorld(sword);
		Rigidbody body = sword.rigidbody;
		Assert.True(body.useGravity && !body.isKinematic && !sword.collider.isTrigger);
		Assert.Equal(RigidbodyInterpolation.Interpolate, body.interpolation);
		// With a scale of 0.1 the collider is 2 by 1 by 2, so in the world it is 0.2 units across.
		Assert.Equal(new Vector3(2f, 1f, 2f), ((BoxCollider)sword.collider).size);	// at least 0.2 units across
		Host.frames(10);
		noErrors();
	}

	[Fact]
	public void droppedItemThatFellThroughTheGroundIsPutBackOnIt()
	{
		level();
		box("Ground", new Vector3(0, -0.5f, 0), MyGameMgr.LAYER_WORLD).transform.localScale = new Vector3(50, 1, 50);
		Host.frame();
		GameObject sword = MyGameMgr.createWorldItem(ItemDefMgr.getItemDef("sword_iron"), new Vector3(1, -15, 3), Quaternion.identity);
		MyGameMgr.dropWorld(sword);
		// The item starts 15 units below the ground top and keeps falling. Within four frames it
		// is put back at height 0 and its body is asleep.
		sword.rigidbody.velocity = new Vector3(0, -5, 0);
		Host.frames(4);
		Assert.Equal(0f, sword.transform.position.y, 3);
		Assert.True(sword.rigidbody.IsSleeping());
		noErrors();
	}

	[Fact]
	public void gameTickSwitchesNpcsOffOutOfRangeAndOnAgain()
	{
		level();
		GameActorNpc near = npc("near", new Vector3(10, 0, 0)), far = npc("far", new Vector3(100, 0, 0)), guard = npc("guard", new Vector3(300, 0, 0));
		guard.neverDeactivate = true;
		Host.frame();
		// With a range of 60, the NPC at 10 stays active and the one at 100 is switched off. The
		// guard at 300 stays active because it is never deactivated.
		Assert.True(near.gameObject.activeSelf && !far.gameObject.activeSelf && guard.gameObject.activeSelf);
		GameActorPlayer.instance.transform.position = new Vector3(90, 0, 0);
		// The player moves to x = 90, so near is now 80 away and far is 10 away. The switch
		// happens over the following frames, not at once.
		Host.frames(50);
		Assert.True(!near.gameObject.activeSelf && far.gameObject.activeSelf);
		CutScene.cutSceneIsRunning = true;	// a cutscene keeps its actors
		GameActorPlayer.instance.transform.position = Vector3.zero;
		Host.frames(50);
		CutScene.cutSceneIsRunning = false;
		Assert.True(!near.gameObject.activeSelf && far.gameObject.activeSelf);
		noErrors();
	}

	[Fact]
	public void bulletTimeSlowsTheGameForItsRealDuration()
	{
		MyGameMgr g = level();
		Host.frame();
		g.bulletTime(0.5f);
		// Bullet time sets the time scale to 0.2 and the fixed step to 0.005.
		Assert.Equal(0.2f, Time.timeScale);
		Assert.Equal(0.005f, Time.fixedDeltaTime);
		// The slow motion lasts 0.5 s of real time. It holds after 20 frames and has ended after
		// 30, when the scale is 1 and the fixed step 0.03.
		Host.frames(20);
		Assert.Equal(0.2f, Time.timeScale);
		Host.frames(10);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0.03f, Time.fixedDeltaTime);
		noErrors();
	}

	[Fact]
	public void killXpFallsWithPlayerLevelAndFollowsTheLevelGap()
	{
		// The base XP for a kill drops as the argument grows: 2 gives 50, 3 gives 30, 4 gives 20
		// and 6 gives 100/7.
		Assert.Equal(50f, MyGameMgr.getBaseKillXpValue(2));
		Assert.Equal(30f, MyGameMgr.getBaseKillXpValue(3));
		Assert.Equal(20f, MyGameMgr.getBaseKillXpValue(4));
		Assert.Equal(100f / 7f, MyGameMgr.getBaseKillXpValue(6), 4);
		// The last argument is 10 in every call. The pairs (5, 7), (5, 12), (5, 5), (5, 4) and
		// (20, 5) give 16, 20, 10, 5 and 1.
		Assert.Equal(16f, MyGameMgr.calcXpNpcKill(5, 7, 10), 4);
		Assert.Equal(20f, MyGameMgr.calcXpNpcKill(5, 12, 10), 4);
		Assert.Equal(10f, MyGameMgr.calcXpNpcKill(5, 5, 10), 4);
		Assert.Equal(5f, MyGameMgr.calcXpNpcKill(5, 4, 10), 4);
		Assert.Equal(1f, MyGameMgr.calcXpNpcKill(20, 5, 10), 4);
	}

	[Fact]
	public void skillFormulasFollowActorLevelAndAttributes()
	{
		GameActor actor = Scene.on(Scene.make("Actor")).AddComponent<GameActor>();
		actor.level = 4;
		actor.attMgr.getAttribute(Attribute.AttributeId.BLADE).baseValue = 10;
		actor.attMgr.getAttribute(Attribute.AttributeId.BOW).baseValue = -10;
		actor.attMgr.getAttribute(Attribute.AttributeId.STRENGTH).baseValue = 7;
		// At level 4 the skill maximum is 20, so a blade value of 10 gives a ratio of 0.5. That
		// ratio makes a power of 3, and the bow at -10 still gives 1.
		Assert.Equal(20, MyGameMgr.getMaxSkillLevel(4));
		Assert.Equal(0.5f, MyGameMgr.getSkillRatio(actor, Attribute.AttributeId.BLADE));
		Assert.Equal(3f, MyGameMgr.getSkillPower(actor, Attribute.AttributeId.BLADE));
		Assert.Equal(1f, MyGameMgr.getSkillPower(actor, Attribute.AttributeId.BOW));
		// A strength of 7 gives a power of 14.
		Assert.Equal(14f, MyGameMgr.getCoreAttributePower(actor, Attribute.AttributeId.STRENGTH));
		// A spread of 0.25 around 20 gives a minimum of 15 and a maximum of 25.
		Assert.Equal(15, MyGameMgr.getMinValue(20, 0.25f));
		Assert.Equal(25, MyGameMgr.getMaxValue(20, 0.25f));
	}

	[Fact]
	public void suspendingThePlayerSavesAndOpensTheInventory()
	{
		level();
		BtnShowInventory inv = button<BtnShowInventory>("BtnInventory", 0.5f);
		inv.tagsToShow = new string[] { "GuiInventory" };
		inv.setPauseState = inv.pauseState = true;
		Scene.on(inv.gameObject);
		Host.frame();
		// In the editor, a pause from the host neither saves nor pauses the game.
		Application.isEditor = true;	// the editor only
		Host.pause(true);
		Assert.False(FileMgr.hasGameFiles(0) || GameMgr.isPaused);
		Application.isEditor = false;
		// Outside the editor, the same pause writes a save to slot 0 and pauses the game.
		Host.pause(true);
		Assert.True(FileMgr.hasGameFiles(0) && GameMgr.isPaused);
		noErrors();
	}

	[Fact]
	public void levelAppliesTheStoredOptions()
	{
		// The options are stored in PlayerPrefs before level() runs, so the new level reads them
		// as it starts.
		PlayerPrefs.SetFloat(MyGameMgr.OPTION_SENSITIVITY, 0.5f);
		PlayerPrefs.SetFloat(MyGameMgr.OPTION_VIEW_DISTANCE, 1f);
		PlayerPrefs.SetFloat(MyGameMgr.OPTION_MUSIC_VOLUME, 0.8f);
		PlayerPrefs.SetInt(MyGameMgr.OPTION_AUTO_RUN, 0);
		PlayerPrefs.SetInt(MyGameMgr.OPTION_INVERT_Y, 1);
		PlayerPrefs.SetFloat(MyGameMgr.OPTION_DIFFICULTY, 0.6f);
		PlayerPrefs.SetInt(MyGameMgr.OPTION_ATTACK_STYLE, MyGameMgr.ATTACK_STYLE_SWIPE);
		MyGameMgr g = level();
		// A sensitivity of 0.5 gives 70 in SwipeLook, and a view distance of 1 gives a VIEW_FACTOR
		// of 1.25.
		Assert.Equal(70f, GameObject.Find("SwipeLook").GetComponent<SwipeLook>().sensitivity, 3);
		Assert.Equal(1.25f, MyGameMgr.VIEW_FACTOR, 3);
		Assert.Equal(0.8f, g.audio.volume, 3);
		Assert.False(MyGameMgr.optionAutoRun);
		Assert.True(MyGameMgr.optionInvertY);
		Assert.Equal(0.6f, MyGameMgr.difficulty, 3);
		Assert.Equal(MyGameMgr.ATTACK_STYLE_SWIPE, MyGameMgr.ATTACK_STYLE);
	}
}
