using System.Linq;
using UnityEngine;
using Xunit;

public class SaveLoadTests : GameTest
{
	static Color loadColor() { return Program.load.textLabel.GetComponentsInChildren<MeshRenderer>(true)[0].material.color; }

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
		GameMgr.isPaused = false;	// a new run's
		Program.start();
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
		Scene.click(Program.save.r.getCenter());
		// then: walk off, drop the sword, spend the point
		p.myTransform.position = Vector3.zero;
		p.inventory.removeItemInstance(sword);
		p.attMgr.getAttribute(Attribute.AttributeId.STRENGTH).modifyBase(1);
		p.attMgr.attributePointsToSpend--;
		Scene.click(Program.savedGames.r.getCenter());
		Scene.click(GuiFrameworkTests.rowRect(Program.savedGameList, 1).getCenter());	// slot 2: empty
		Assert.Equal(Color.gray, loadColor());
		Scene.click(Program.load.r.getCenter());
		Host.frames(2);
		Assert.Same(p, GameActorPlayer.instance);
		Scene.click(GuiFrameworkTests.rowRect(Program.savedGameList, 0).getCenter());
		Assert.Equal(Color.white, loadColor());
		Scene.click(Program.load.r.getCenter());
		Host.frames(20);
		oneGame();
		Assert.Equal(1f, Time.timeScale);	// the list paused the game
		Assert.False(GameMgr.isPaused);
		Assert.True(Program.save.isEnabled && !Program.savedGameList.isEnabled);	// the HUD, not the list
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
		Scene.click(Program.save.r.getCenter());	// the NPCs restored from records saved again, then loaded again
		Scene.click(Program.savedGames.r.getCenter());
		Scene.click(GuiFrameworkTests.rowRect(Program.savedGameList, 0).getCenter());
		Scene.click(Program.load.r.getCenter());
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
		Scene.click(Program.save.r.getCenter());
		Host.reset();
		Program.start();
		Scene.click(Program.savedGames.r.getCenter());
		Scene.click(GuiFrameworkTests.rowRect(Program.savedGameList, GameConfig.activeSlotIndex).getCenter());
		Scene.click(Program.load.r.getCenter());
		Host.frames(20);
		Assert.Equal("aven_city_scaled", Application.loadedLevelName);
		Assert.Equal(new Vector3(7, 0, 7), GameActorPlayer.instance.myTransform.position);
		oneGame();
		noErrors();
	}
}
