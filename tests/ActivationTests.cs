/*
 * Tests that the HUD's Activate button opens the right screen for what is in reach: a locked
 * chest's lockpick and then its loot, a merchant's dialog and trade, a sneaked-upon NPC's pockets,
 * and a dropped item's take prompt. Each test builds the level and only the screens it needs,
 * places objects just ahead of the player, and steps the host frame by frame between presses. It
 * then checks which screens are enabled and what the inventories hold, and ends with noErrors.
 */
using UnityEngine;
using Xunit;

// The screens opened from play: the Activate action on what is in reach, or a menu button.
public partial class ItemTests
{
	// the HUD's action button set to "Activate"
	static SimplePushButton activator()
	{
		// Built like the scene's hold buttons, with sendActivateEvent set and elemData1 naming the
		// Activate action; the game HUD tag ties it to the play screen.
		SimplePushButton act = Scene.element<SimplePushButton>("BtnActivate", new Vector2(0.9f, 0.9f), new Vector2(1f, 0.5f));
		act.elemData1 = "Activate";
		act.sendActivateEvent = true;
		act.gameObject.tag = MyGameMgr.TAG_GUI_GAME;
		act.gameObject.AddComponent<BtnJump>();
		Scene.on(act.gameObject);
		return act;
	}

	// Holds the pick still in each of eight directions until one is near enough the hidden one.
	void pickTheLock(KeyLock keyLock)
	{
		// Directions step 45° round the circle, so i = 0 gives (1, 0) and i = 2 gives (0, 1). The
		// loop stops at the first direction that unlocks, so there are at most eight tries, and
		// sixty frames then run before the test presses again.
		for (int i = 0; i < 8 && keyLock.isLocked(); i++) pickAt(new Vector2(Mathf.Cos(i * Mathf.PI / 4f), Mathf.Sin(i * Mathf.PI / 4f)), 0f);
		Host.frames(60);
	}

	[Fact]
	public void aLockedChestShowsTheLockFirstAndItsLootOnceOpen()
	{
		level();
		lockpickGui(1);
		lootGui();
		SimplePushButton act = activator();
		GameObject chest = Scene.make("Chest");
		// The chest stands one unit ahead on z and has a collider. The frame after Scene.on lets
		// it start before the press.
		chest.transform.position = new Vector3(0f, 0f, 1f);
		chest.AddComponent<BoxCollider>();
		KeyLock lk = chest.AddComponent<KeyLock>();
		chest.AddComponent<LootContainer>().setInventory(stock(7, "gem_ruby"));
		Scene.on(chest);
		Host.frame();
		press(act);
		// The first press must show only the lockpick; the loot grid stays shut while the lock
		// holds.
		Assert.True(lockpick.isEnabled);
		Assert.False(grid(loot).isEnabled);
		pickTheLock(lk);
		// Once the lock is open, the same button closes the lockpick and opens the loot. That
		// pauses the game and titles the loot with the object's name.
		press(act);
		Assert.False(lockpick.isEnabled);
		Assert.True(grid(loot).isEnabled && GameMgr.isPaused);
		Assert.Equal("Chest", loot.txtTitle.text);
		noErrors();
	}

	SimplePushButton btnTrade, btnLeave;

	// The dialog's option buttons, and a friendly NPC in reach with a dialog (trading from the stock named).
	ActorStateMgr talker(string stock)
	{
		GameObject options = Scene.on(Scene.make("DialogOptions"));
		options.AddComponent<GuiDialogOptions>();
		btnTrade = button("Trade", new Vector2(0.3f, 0.5f), options, GuiDialogOptions.CMD_TRADE, null, MyGameMgr.TAG_GUI_DIALOG_OPTIONS);
		btnLeave = button("Leave", new Vector2(0.3f, 0.6f), options, GuiDialogOptions.CMD_LEAVE, null, MyGameMgr.TAG_GUI_DIALOG_OPTIONS);
		// The NPC waits 1.5 ahead. The callback makes it friendly and gives it the stock id and a
		// dialog before it is switched on.
		GameActorNpc npc = ActorTests.npc<ActorStateMgr>("Npc", new Vector3(0f, 0f, 1.5f), ActorState.StateId.WAIT, delegate(ActorStateMgr s)
		{
			s.gameObject.layer = MyGameMgr.LAYER_FRIENDLY;
			s.GetComponent<GameActorNpc>().merchantLootDefId = stock;
			s.GetComponent<GameActorNpc>().npcDef.dialogId = "hello";
		});
		return npc.GetComponent<ActorStateMgr>();
	}

	[Fact]
	public void aMerchantsGreetingLeadsToTradeAndDoneReturnsToTheDialog()
	{
		level();
		tradeGui();
		SimplePushButton done = button("Done", new Vector2(0.8f, 0.02f), trade.gameObject, DialogOption.CMD_TRADE_DONE, null, MyGameMgr.TAG_GUI_TRADE);
		SimplePushButton act = activator();
		ActorStateMgr merchant = talker("merchant1");
		// A hundred gold pays for the iron sword. Twenty frames let the NPC start before the
		// press, and sixty more let the talk open.
		bag.setGold(100);
		Host.frames(20);
		press(act);
		Host.frames(60);
		Assert.Equal(ActorState.StateId.TALK, merchant.getCurrentStateId());
		Assert.True(btnTrade.isEnabled && btnLeave.isEnabled);
		press(btnTrade);
		pick(trade, inShop("sword_iron"));
		press(btnBuy);
		press(dialog.btnConfirm);
		Assert.NotNull(bag.findItembyId("sword_iron"));
		// Done returns to the dialog rather than ending it: the trade grid shuts and Trade is
		// offered again. Only Leave brings the Activate button back.
		press(done);
		Host.frame();
		Assert.True(btnTrade.isEnabled);
		Assert.False(grid(trade).isEnabled);
		press(btnLeave);
		Assert.True(act.isEnabled);
		noErrors();
	}

	[Fact]
	public void sneakingUpOnAnNpcAndActivatingOpensItsPocketsWhereAWatchedTryIsCaught()
	{
		level();
		lootGui();
		SimplePushButton act = activator();
		GameObject h = Scene.on(Scene.make("Stealth"));
		h.AddComponent<BtnToggleStealthMode>();
		SimplePushButton sneak = button("Sneak", new Vector2(0.1f, 0.9f), h, null, null, MyGameMgr.TAG_GUI_GAME);
		sneak.isEnabled = true;
		GameActorNpc mark = ActorTests.npc<ActorStateMgr>("Mark", new Vector3(0f, 0f, 1.5f), ActorState.StateId.WAIT, s => s.gameObject.layer = MyGameMgr.LAYER_FRIENDLY);
		mark.inventory.setGold(50);
		Host.frames(60);
		press(sneak);
		press(act);
		// With sneak on, Activate on the friendly NPC opens his loot, titled with his name.
		Assert.True(grid(loot).isEnabled);
		Assert.Equal("Mark", loot.txtTitle.text);
		// A guard five ahead, turned 180°, faces the player, so the take is caught. Reputation
		// drops to −100, the 50 gold stays with Mark, and the loot closes.
		npc("Guard", new Vector3(0f, 0f, 5f), 180f);
		press(btnTake);
		Assert.Equal("You were caught!", message);
		Assert.Equal(-100, GameActorPlayer.instance.reputation);
		Assert.Equal(50, mark.inventory.getGold());
		Assert.False(grid(loot).isEnabled);
		noErrors();
	}

	[Fact]
	public void aDroppedItemIsTakenBackAfterTheConfirm()
	{
		SimplePushButton act = null;
		equipScreen(delegate { lootGui(); act = activator(); });
		ItemInstance sword = bag.addItemInstance(def("sword_iron"));
		open("GuiInventory");
		pick(equip, sword);
		press(btnDrop);
		press(dialog.btnConfirm);
		open(MyGameMgr.TAG_GUI_GAME);
		press(act);
		Assert.Equal("Take Iron Sword?", dialog.txtMessage.text);
		// Cancel leaves the sword in the world, so a second Activate asks again. After the confirm
		// and one frame, no WorldItem is left.
		press(dialog.btnCancel);
		Assert.Null(bag.findItembyId("sword_iron"));
		press(act);
		press(dialog.btnConfirm);
		Assert.NotNull(bag.findItembyId("sword_iron"));
		Host.frame();
		Assert.Null(Object.FindObjectOfType(typeof(WorldItem)));
		noErrors();
	}

	[Fact]
	public void aGreetingOffersNoTradeWithoutAStockAndLeaveEndsTheTalk()
	{
		level();
		SimplePushButton act = activator();
		ActorStateMgr npc = talker("no_such_stock");
		Host.frames(20);
		press(act);
		Host.frames(60);
		Assert.True(btnLeave.isEnabled);
		// A stock id that matches nothing leaves Trade disabled. Leave ends the talk, and within
		// ten frames the NPC is back in WAIT.
		Assert.False(btnTrade.isEnabled);
		press(btnLeave);
		Host.frames(10);
		Assert.True(act.isEnabled);
		Assert.Equal(ActorState.StateId.WAIT, npc.getCurrentStateId());
		noErrors();
	}
}
