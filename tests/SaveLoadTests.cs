using System.Linq;
using UnityEngine;
using Xunit;

public class SaveLoadTests : GameTest
{
	static SimplePushButton save, open, load;
	static SimpleGUIContainer list;

	// The start level as the example builds it, with the HUD's save button and menu button opening the saved-game
	// list (a row per slot) and its Load button.
	static void build(string level)
	{
		Program.buildLevel(level);
		Transform gui = SimpleGUI.instance.transform;
		load = Scene.element<SimplePushButton>("BtnLoad", new Vector2(0.9f, 0.8f), new Vector2(1f, 0.5f), null, "Load");
		load.isEnabled = false;
		list = GuiFrameworkTests.list(2, false, c => { c.isEnabled = false; GuiGameList g = c.gameObject.AddComponent<GuiGameList>(); g.txtInfo = Scene.on(Scene.make("Info", gui)).AddComponent<SimpleText>(); g.elemLoadButton = load; });
		load.objHandler = list.gameObject;
		Scene.on(load.gameObject);
		save = Scene.element<SimplePushButton>("BtnSave", new Vector2(0.6f, 0.9f), new Vector2(1f, 0.5f));
		save.gameObject.tag = MyGameMgr.TAG_GUI_GAME;
		save.gameObject.AddComponent<BtnSaveGame>().txtGameSaved = Scene.on(Scene.make("Saved", gui)).AddComponent<SimpleText>();
		Scene.on(save.gameObject);
		open = Scene.element<SimplePushButton>("BtnSavedGames", new Vector2(0.75f, 0.9f), new Vector2(1f, 0.5f));
		open.gameObject.tag = MyGameMgr.TAG_GUI_GAME;
		BtnManageElements m = open.gameObject.AddComponent<BtnManageElements>();
		m.elementsToShow = new SimpleGUIElement[] { list, load };
		m.elementsToHide = new SimpleGUIElement[0];
		Scene.on(open.gameObject);
	}

	static Color loadColor() { return load.textLabel.GetComponentsInChildren<MeshRenderer>(true)[0].material.color; }

	// One game: a player, a MyGameMgr and a GUI root.
	internal static void oneGame()
	{
		Assert.Single(Object.FindObjectsOfType(typeof(GameActorPlayer)));
		Assert.Single(Object.FindObjectsOfType(typeof(MyGameMgr)));
		Assert.Single(Object.FindObjectsOfType(typeof(SimpleGUI)));
	}

	[Fact]
	public void loadOnTheSavedSlotBringsBackTheSavedLevelPlayerAndNpcs()
	{
		GameConfig.activeSlotIndex = 0;	// slot 1
		Host.onLoadLevel = build;
		Scene.boot();
		Host.frames(8);
		GameActorPlayer p = GameActorPlayer.instance;
		foreach (string id in new string[] { "bandit_1", "bandit_2" })	// two NPCs of one prefab, with their ids
			((GameObject)Object.Instantiate(Resources.Load(GameActorNpc.RESOURCE_BASE + "Bandit"))).GetComponent<GameActorNpc>().ID = id;
		p.myTransform.position = new Vector3(4, 0, 7);
		p.myTransform.rotation = Quaternion.Euler(0, 90, 0);
		ItemInstance sword = p.inventory.addItemInstance(ItemDefMgr.getItemDef("sword_iron"));
		p.equipItem(sword);
		p.inventory.addItemInstances(ItemDefMgr.getItemDef("potion_restore"), 3);
		p.inventory.setGold(25);
		p.attMgr.getAttribute(Attribute.AttributeId.STRENGTH).modifyBase(2);
		p.attMgr.attributePointsToSpend = 1;
		p.level = 3;
		Scene.click(save.r.getCenter());
		// then: walk off, drop the sword, spend the point
		p.myTransform.position = Vector3.zero;
		p.inventory.removeItemInstance(sword);
		p.attMgr.getAttribute(Attribute.AttributeId.STRENGTH).modifyBase(1);
		p.attMgr.attributePointsToSpend--;
		Scene.click(open.r.getCenter());
		Scene.click(GuiFrameworkTests.rr(list, 1).getCenter());	// slot 2: empty
		Assert.Equal(Color.gray, loadColor());
		Scene.click(load.r.getCenter());
		Host.frames(2);
		Assert.Same(p, GameActorPlayer.instance);
		Scene.click(GuiFrameworkTests.rr(list, 0).getCenter());
		Assert.Equal(Color.white, loadColor());
		Scene.click(load.r.getCenter());
		Host.frames(20);
		oneGame();
		Assert.True(save.isEnabled && !list.isEnabled);	// the HUD, not the list
		GameActorPlayer q = GameActorPlayer.instance;
		Assert.NotSame(p, q);
		Assert.Equal(MyGameMgr.getStartGameSceneName(), q.currentScene);
		Assert.Equal(new Vector3(4, 0, 7), q.myTransform.position);
		Assert.Equal(90f, q.myTransform.eulerAngles.y, 3);
		Assert.Equal(25, q.inventory.getGold());
		Assert.True(q.inventory.isEquipped(q.inventory.findItembyId("sword_iron")));
		Assert.Equal(3, q.inventory.findItembyId("potion_restore").currentQuantity);
		Assert.Equal(2, q.attMgr.getAttributeValueInt(Attribute.AttributeId.STRENGTH));
		Assert.Equal(1, q.attMgr.attributePointsToSpend);
		Assert.Equal(3, q.level);
		Assert.Equal(new string[] { "bandit_1", "bandit_2" }, GameActorNpc.listAllNpc.Select(n => n.ID));
		MyGameMgr.getInstance().restoreNpcs();	// once: an NPC already back is not made again
		Assert.Equal(2, GameActorNpc.listAllNpc.Count);
		Scene.click(save.r.getCenter());	// the NPCs restored from records saved again, then loaded again
		Scene.click(open.r.getCenter());
		Scene.click(GuiFrameworkTests.rr(list, 0).getCenter());
		Scene.click(load.r.getCenter());
		Host.frames(20);
		Assert.Equal(new string[] { "bandit_1", "bandit_2" }, GameActorNpc.listAllNpc.Select(n => n.ID));
		noErrors();
	}

	// A save made after travel names the place's level: loaded in a new run, the game goes on from the start level
	// to it.
	[Fact]
	public void aSaveMadeAfterTravelLoadsInANewRunIntoItsLevelWithTheGame()
	{
		Program.start();
		MyGameMgr.getInstance().travelToLocation(LocationDefMgr.getLocationDef("city_gate"), 0.5f);
		Host.frames(40);
		GameActorPlayer.instance.myTransform.position = new Vector3(7, 0, 7);
		GameState.saveGame(0);
		Host.reset();
		Program.start();
		GameState.loadGame(FileMgr.getNewestSaveGameFilename(0));
		Host.frames(20);
		Assert.Equal("aven_city_scaled", Application.loadedLevelName);
		Assert.Equal(new Vector3(7, 0, 7), GameActorPlayer.instance.myTransform.position);
		oneGame();
		noErrors();
	}
}
