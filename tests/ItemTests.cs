/*
 * Builds the inventory screens the way a scene holds them and tests equipment, loot, trade,
 * special shop, lockpick and Inventory rules. level makes the GUI root, game manager, confirm
 * dialog and grid slot prefab. screen<T> hangs a GuiInventory subclass on a grid with its texts,
 * readouts and action row under one tag. The per-screen builders add their buttons and store them
 * in fields that tests and helpers read, so a builder must run before its test body. Tests open a
 * tag with open, then click through pick and press. The bag is the static player's inventory,
 * shared by everything.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public partial class ItemTests : GameTest
{
	MyGameMgr game;
	GuiConfirmDialog dialog;
	/// <summary>
	/// The pooled slot prefab that every grid built by screen&lt;T&gt; clones for its entries. It
	/// is set in level, so level must run before screen&lt;T&gt;.
	/// </summary>
	GameObject slotPrefab;

	static ItemDef def(string id) { return ItemDefMgr.getItemDef(id); }
	/// <summary>
	/// Resolved on every access from GameActorPlayer.instance, so it always means the current
	/// level's player.
	/// </summary>
	static Inventory bag { get { return GameActorPlayer.instance.inventory; } }
	/// <summary>
	/// The game manager's message label, where refusals and status lines appear. It needs level to
	/// have set game.
	/// </summary>
	string message { get { return game.elemGameMessage.textLabel.text; } }
	static readonly SimpleGUIElement.AnchorPoint UL = SimpleGUIElement.AnchorPoint.UPPER_LEFT;

	// The game level with the GUI root, the confirm dialog and the item-slot prefab of the grids.
	void level()
	{
		// The input mode and the paused flag are static, so they are set here rather than taken
		// from an earlier test.
		InputHandler.inputMode = InputHandler.InputMode.MOUSE_AND_KEY;
		GameMgr.isPaused = false;
		Scene.gui();
		game = Scene.game();
		GameObject d = Scene.make("ConfirmDialog");
		dialog = d.AddComponent<GuiConfirmDialog>();
		// The dialog text starts hidden. Both answer buttons are parented to the dialog object and
		// carry no command.
		dialog.txtMessage = text("DialogText", new Vector2(0.5f, 0.85f), null, false);
		dialog.btnConfirm = button("Yes", new Vector2(0.3f, 0.92f), d, null);
		dialog.btnCancel = button("No", new Vector2(0.5f, 0.92f), d, null);
		Scene.on(d);
		slotPrefab = Scene.make("ItemSlot");
		// The prefab is anchored upper left like the buttons, and is not turned on with Scene.on.
		slotPrefab.AddComponent<SimpleObject>().anchorPoint = UL;
	}

	static SimpleText text(string name, Vector2 pos, string tag, bool shown = true)
	{
		// Texts start shown unless told otherwise. A null tag leaves the default tag in place.
		SimpleText t = Scene.element<SimpleText>(name, pos, Vector2.zero);
		t.isEnabled = shown;
		if (tag != null) t.gameObject.tag = tag;
		Scene.on(t.gameObject);
		return t;
	}

	static SimplePushButton button(string name, Vector2 pos, GameObject handler, string cmd, Transform parent = null, string tag = null)
	{
		SimplePushButton b = Scene.element<SimplePushButton>(name, pos, new Vector2(1.2f, 0.5f), parent, name);
		b.objHandler = handler;
		b.elemData1 = cmd;
		b.anchorPoint = UL;
		// Buttons start disabled, so whether one appears is up to the screen under test. Only the
		// action-slot and menu-tab buttons are enabled by the tests themselves.
		b.isEnabled = false;
		if (tag != null) b.gameObject.tag = tag;
		Scene.on(b.gameObject);
		return b;
	}

	static SimpleGUIContainer box(string name, Vector2 pos, Vector2 relSize, string tag, SimpleGUIContainer.LayoutMode mode = SimpleGUIContainer.LayoutMode.HORIZONTAL)
	{
		// Unlike text and button, box does not call Scene.on. Each caller turns the container on
		// once its children are in place.
		SimpleGUIContainer c = Scene.element<SimpleGUIContainer>(name, pos, Vector2.zero);
		c.relSize = relSize;
		c.layoutMode = mode;
		c.isEnabled = false;
		c.gameObject.tag = tag;
		return c;
	}

	static SimpleQuad readout(string name, Vector2 pos, string tag)
	{
		// A wide readout with an empty label, hidden until its screen fills it.
		SimpleQuad q = Scene.element<SimpleQuad>(name, pos, new Vector2(2f, 0.4f), null, "");
		q.gameObject.tag = tag;
		q.isEnabled = false;
		Scene.on(q.gameObject);
		return q;
	}

	// An inventory screen as a scene holds it: the grid container holding the GuiInventory, its texts,
	// readouts and action row, under one tag. The caller sets the subclass fields and wakes it.
	T screen<T>(string tag) where T : GuiInventory
	{
		// A grid four entries wide with selection on, filled from the slot prefab. Its object is
		// the one the GuiInventory lives on.
		SimpleGUIContainer grid = box(tag + "Grid", new Vector2(0.05f, 0.1f), new Vector2(0.5f, 0.5f), tag, SimpleGUIContainer.LayoutMode.GRID);
		grid.gridSize = 4;
		grid.enableSelection = true;
		grid.prefabPoolGuiElement = slotPrefab;
		// The screen component sits on the grid's own object, so grid(inv) finds the grid with
		// GetComponent. Turning the screen on also turns the grid on.
		T inv = grid.gameObject.AddComponent<T>();
		inv.txtBasicItemInfo = text(tag + "Info", new Vector2(0.75f, 0.2f), tag);
		inv.txtBasicItemInfo2 = text(tag + "Info2", new Vector2(0.75f, 0.3f), tag);
		inv.actionContainer = box(tag + "Actions", new Vector2(0.05f, 0.7f), new Vector2(0.9f, 0.1f), tag);
		// The action row is turned on here, while the grid is left to the caller.
		Scene.on(inv.actionContainer.gameObject);
		inv.elemGold = readout(tag + "Gold", new Vector2(0.75f, 0.4f), tag);
		inv.elemPlayerWeight = readout(tag + "Weight", new Vector2(0.75f, 0.45f), tag);
		inv.elemPlayerArmor = readout(tag + "Armor", new Vector2(0.75f, 0.5f), tag);
		return inv;
	}

	static SimpleGUIContainer grid(GuiInventory inv) { return inv.GetComponent<SimpleGUIContainer>(); }

	static SimpleObject entry(GuiInventory inv, ItemInstance ii)
	{
		// Matches the grid child whose data object is this very instance. It returns null when the
		// item is not shown, for example when it is filtered out or sold.
		foreach (SimpleGUIElement e in grid(inv).getChildren()) if (e.getDataObject() == ii) return (SimpleObject)e;
		return null;
	}

	static List<ItemInstance> shown(GuiInventory inv)
	{
		List<ItemInstance> l = new List<ItemInstance>();
		// Children without a data object are skipped. The gold-bag entry counted by
		// getSelectionCount in the equipment test is therefore not in this list.
		foreach (SimpleGUIElement e in grid(inv).getChildren()) if (e.getDataObject() != null) l.Add((ItemInstance)e.getDataObject());
		return l;
	}

	static void pick(GuiInventory inv, ItemInstance ii) { press(entry(inv, ii)); }
	/// <summary>
	/// A click at the centre of the element's rect r, so the element must already be laid out.
	/// </summary>
	static void press(SimpleGUIElement b) { Scene.click(b.r.getCenter()); }

	static void open(string tag)
	{
		// One frame before the switch settles the screens just turned on. One frame after it lays
		// out the newly shown elements before tests read their rects.
		Host.frame();
		SimpleGUI.instance.showOnlyElementsWithTag(tag);
		Host.frame();
	}

	// --- the equipment screen ---

	GuiInventoryEquip equip;
	SimplePushButton btnEquip, btnUnequip, btnLink, btnEnchant, btnRead, btnDrop;
	SimpleGUIContainer filters, slots, linkHide;

	void equipScreen(System.Action more = null)
	{
		level();
		equip = screen<GuiInventoryEquip>("GuiInventory");
		GameObject h = equip.gameObject;
		// Each action button reports to the equip object with its own command string. Which ones
		// the screen shows depends on the item picked.
		equip.btnEquip = btnEquip = button("Equip", Vector2.zero, h, "EquipItem");
		equip.btnUnequip = btnUnequip = button("Unequip", Vector2.zero, h, "UnequipItem");
		equip.btnLink = btnLink = button("Link", Vector2.zero, h, "LinkItem");
		equip.btnEnchant = btnEnchant = button("Enchant", Vector2.zero, h, "EnchantItem");
		equip.btnRead = btnRead = button("Read", Vector2.zero, h, "ReadItem");
		equip.btnDrop = btnDrop = button("Drop", Vector2.zero, h, "DropItem");
		equip.filterContainer = filters = box("Filters", new Vector2(0.05f, 0.02f), new Vector2(0.6f, 0.07f), "GuiInventory");
		filters.gameObject.AddComponent<GuiInventoryFilterPanel>();
		// -1 is the all-items tab. elemInt holds the category and iconId is the category plus one,
		// so -1 becomes 0. Children keep this order: 0 is all, 1 weapons, 2 armor.
		foreach (int cat in new int[] { -1, (int)ItemDef.ItemCategory.WEAPON, (int)ItemDef.ItemCategory.ARMOR })
		{
			SimplePushButton f = Scene.element<SimplePushButton>("Filter" + cat, Vector2.zero, new Vector2(1f, 0.5f), filters.transform);
			f.gameObject.AddComponent<BtnInventoryFilter>().iconId = cat + 1;
			f.elemInt = cat;
			f.anchorPoint = UL;
			Scene.on(f.gameObject);
		}
		Scene.on(filters.gameObject);
		// A hint container that the Link action hides while the action slots are up and shows
		// again afterwards.
		equip.linkHideContainer = linkHide = box("LinkHide", new Vector2(0.05f, 0.85f), new Vector2(0.2f, 0.05f), "GuiInventory");
		text("LinkHint", Vector2.zero, null).transform.parent = linkHide.transform;
		Scene.on(linkHide.gameObject);
		// the player's action panel: slots reporting "Link" to the equipment screen
		GameObject panel = Scene.make("ActionPanel", SimpleGUI.instance.transform);
		BtnSwipeContainer swipe = panel.AddComponent<BtnSwipeContainer>();
		swipe.targetContainer = slots = box("ActionSlots", new Vector2(0.6f, 0.8f), new Vector2(0.35f, 0.1f), "GuiGame");
		// Two enabled slots that send "Link" to the equip object when pressed. They live under the
		// GuiGame tag, not GuiInventory.
		for (int i = 0; i < 2; i++) button("Slot" + i, Vector2.zero, h, "Link", slots.transform).isEnabled = true;
		Scene.on(slots.gameObject);
		// The panel shows the slots at their current position and swipes them to y 1.2 to hide
		// them.
		swipe.posShown = slots.relPos;
		swipe.posHidden = new Vector2(0.6f, 1.2f);
		Scene.on(panel);
		GameActorPlayer.instance.actionPanel = swipe;
		// Extra screens are built here, after all equipment parts exist but before the equip
		// object is turned on, so they are in place when it wakes.
		if (more != null) more();
		Scene.on(equip.gameObject);
	}

	[Fact]
	public void equipScreenListsItemsEquippedFirstAndFiltersByCategory()
	{
		equipScreen();
		bag.addItemInstance(def("sword_iron"));
		bag.addItemInstances(def("potion_restore"), 3);
		ItemInstance shield = bag.addItemInstance(def("shield_wood"));
		bag.equipItem(shield);
		bag.setGold(25);
		open("GuiInventory");
		// The equipped shield comes first, ahead of items added before it.
		Assert.Equal(new string[] { "shield_wood", "potion_restore", "sword_iron" }, shown(equip).ConvertAll(ii => ii.def.id));
		Assert.Equal(4, grid(equip).getSelectionCount());	// with the gold bag
		Assert.True(entry(equip, shield).isHighlighted);
		// The weapon tab leaves only the sword; the all tab brings back all three item entries.
		press(filters.getChildren()[1]);
		Assert.Equal(new string[] { "sword_iron" }, shown(equip).ConvertAll(ii => ii.def.id));
		press(filters.getChildren()[0]);
		Assert.Equal(3, shown(equip).Count);
		// an item added while the grid is up shows after a refresh (BtnRefreshInventory)
		BtnRefreshInventory refresh = Scene.on(Scene.make("Refresh")).AddComponent<BtnRefreshInventory>();
		refresh.inventoryToRefresh = equip;
		bag.addItemInstance(def("gem_ruby"));
		// The refresh is fired directly, with no click, and a null event.
		refresh.onEvent(null);
		Assert.Equal(4, shown(equip).Count);
		noErrors();
	}

	[Fact]
	public void filterPanelTintsItsFirstButtonWhenShown()
	{
		level();
		SimpleGUIContainer bar = box("Bar", new Vector2(0.1f, 0.1f), new Vector2(0.5f, 0.1f), "Untagged");
		bar.gameObject.AddComponent<GuiInventoryFilterPanel>();
		for (int i = 0; i < 2; i++) button("Tab" + i, Vector2.zero, null, null, bar.transform);
		Scene.on(bar.gameObject);
		Host.frame();
		// Once shown, the panel tints its first tab white and the rest grey.
		bar.show(false);
		Assert.Equal(Color.white, ((SimpleGUIMesh)bar.getChildren()[0]).color);
		Assert.Equal(Color.grey, ((SimpleGUIMesh)bar.getChildren()[1]).color);
		noErrors();
	}

	[Fact]
	public void equipAndUnequipChangeTheArmorReadout()
	{
		equipScreen();
		ItemInstance shield = bag.addItemInstance(def("shield_wood"));
		open("GuiInventory");
		pick(equip, shield);
		Assert.Contains(btnEquip, equip.actionContainer.getChildren());
		press(btnEquip);
		// With the wooden shield equipped the readout shows 5 armor, and unequipping brings it
		// back to 0.
		Assert.Equal("Armor: 5", equip.elemPlayerArmor.textLabel.text);
		Assert.True(bag.isEquipped(shield) && entry(equip, shield).isHighlighted);
		press(btnUnequip);
		Assert.Equal("Armor: 0", equip.elemPlayerArmor.textLabel.text);
		Assert.False(bag.isEquipped(shield) || entry(equip, shield).isHighlighted);
		noErrors();
	}

	[Fact]
	public void dropAfterConfirmPutsTheItemInTheWorldButNotAQuestItem()
	{
		equipScreen();
		ItemInstance sword = bag.addItemInstance(def("sword_iron"));
		ItemInstance amulet = bag.addItemInstance(def("amulet_old"));
		open("GuiInventory");
		pick(equip, sword);
		press(btnDrop);
		// Drop asks first; only Confirm removes the sword and spawns a WorldItem for it that falls
		// under gravity.
		Assert.Equal("Drop this item?", dialog.txtMessage.text);
		press(dialog.btnConfirm);
		Assert.False(bag.containsItemInstance(sword));
		WorldItem dropped = (WorldItem)Object.FindObjectOfType(typeof(WorldItem));
		Assert.Equal("sword_iron", dropped.itemId);
		Assert.True(dropped.rigidbody.useGravity);
		pick(equip, amulet);
		Assert.DoesNotContain(btnDrop, equip.actionContainer.getChildren());
		// A quest item gets no Drop button. Forcing the press brings up the refusal message, and
		// the amulet stays in the bag.
		btnDrop.simulatePress();
		Assert.Equal("You cannot drop a quest item.", message);
		Assert.True(bag.containsItemInstance(amulet));
		noErrors();
	}

	[Fact]
	public void linkPutsTheItemOnTheActionSlotPressed()
	{
		equipScreen();
		ItemInstance sword = bag.addItemInstance(def("sword_iron"));
		open("GuiInventory");
		pick(equip, sword);
		press(btnLink);
		// Link brings up the action slots and hides the hint until a slot is chosen.
		Assert.True(slots.isEnabled);
		Assert.False(linkHide.isEnabled);
		SimpleGUIElement slot = slots.getChildren()[1];
		press(slot);
		// The pressed slot stores the item id in elemData2 and shows the item name on its label.
		Assert.Equal("sword_iron", slot.elemData2);
		Assert.Equal("Iron Sword", slot.textLabel.text);
		// After 60 frames the panel has swiped away and the hint is back.
		Host.frames(60);
		Assert.False(slots.isEnabled);
		Assert.True(linkHide.isEnabled);
		noErrors();
	}

	[Fact]
	public void enchantOpensTheGemPickerWithThePlayersGems()
	{
		GuiInventoryEnhance gems = null;
		equipScreen(delegate
		{
			// The gem picker is a second inventory screen under the GuiSelectGem tag, reached from
			// the equip screen through inventoryEnhance.
			gems = equip.inventoryEnhance = screen<GuiInventoryEnhance>("GuiSelectGem");
			gems.txtTargetInfo = text("Target", new Vector2(0.75f, 0.6f), "GuiSelectGem");
			gems.txtGemName = text("GemName", new Vector2(0.75f, 0.65f), "GuiSelectGem");
			gems.txtGemInfo = text("GemInfo", new Vector2(0.75f, 0.7f), "GuiSelectGem");
			gems.btnOK = button("OK", new Vector2(0.75f, 0.75f), gems.gameObject, "EnhanceOK");
			SimpleObject target = Scene.element<SimpleObject>("Target", new Vector2(0.8f, 0.1f), Vector2.zero);
			target.gameObject.tag = "GuiSelectGem";
			// A display object for the target item. After Enchant it must hold a model in
			// myObject.
			gems.itemObject = target;
			Scene.on(target.gameObject);
			gems.enhancementPanel = Scene.on(Scene.make("Enhancements")).AddComponent<EnhancementPanel>();
			gems.enhancementPanel.txtEnhancements = text("EnhancementList", new Vector2(0.75f, 0.8f), "GuiSelectGem");
			Scene.on(gems.gameObject);
		});
		ItemInstance sword = bag.addItemInstance(def("sword_iron"));
		bag.addItemInstances(def("gem_ruby"), 2);
		open("GuiInventory");
		pick(equip, sword);
		press(btnEnchant);
		// Enchant swaps the equip grid for the picker grid.
		Assert.False(grid(equip).isEnabled);
		Assert.True(grid(gems).isEnabled);
		Assert.StartsWith("Iron Sword\n", gems.txtBasicItemInfo.text);
		Assert.NotNull(gems.itemObject.myObject);
		// Both rubies sit in one stack of quantity 2.
		ItemInstance ruby = Assert.Single(shown(gems));
		Assert.Equal(2, ruby.currentQuantity);
		pick(gems, ruby);
		Assert.Equal("Ruby", gems.txtGemName.text);
		Assert.StartsWith("Quantity: 2\n", gems.txtGemInfo.text);
		// OK was built disabled, so it is the gem pick that enables it.
		Assert.True(gems.btnOK.isEnabled);
		noErrors();
	}

	[Fact]
	public void readOpensTheBooksJournalEntry()
	{
		GuiReadPanel reader = null;
		equipScreen(delegate
		{
			GameObject o = Scene.make("ReadPanel");
			reader = o.AddComponent<GuiReadPanel>();
			// Title and body start hidden. Read fills them and shows the body, and hides the equip
			// grid.
			reader.txtTitle = text("BookTitle", new Vector2(0.5f, 0.1f), "GuiRead", false);
			reader.txtBody = text("BookBody", new Vector2(0.5f, 0.3f), "GuiRead", false);
			Scene.on(o);
		});
		ItemInstance book = bag.addItemInstance(def("book_journal"));
		open("GuiInventory");
		pick(equip, book);
		press(btnRead);
		Assert.Equal("A Traveller's Journal", reader.txtTitle.text);
		Assert.StartsWith("Day one.", reader.txtBody.text);
		Assert.Contains("\nDay three.", reader.txtBody.text);
		Assert.True(reader.txtBody.isEnabled);
		Assert.False(grid(equip).isEnabled);
		noErrors();
	}

	// --- the loot window ---

	GuiInventoryLoot loot;
	SimplePushButton btnTake, btnTakeAll;

	void lootGui()
	{
		loot = screen<GuiInventoryLoot>(MyGameMgr.TAG_GUI_LOOT);
		loot.txtTitle = text("LootTitle", new Vector2(0.3f, 0.05f), MyGameMgr.TAG_GUI_LOOT);
		// Take and TakeAll sit inside the loot screen's action row and report to the loot object.
		btnTake = button("Take", Vector2.zero, loot.gameObject, "TakeItem", loot.actionContainer.transform);
		btnTakeAll = button("TakeAll", Vector2.zero, loot.gameObject, "TakeAll", loot.actionContainer.transform);
		Scene.on(loot.gameObject);
	}

	void lootScreen()
	{
		level();
		lootGui();
		// A frame lets the loot screen wake before a test fills it.
		Host.frame();
	}

	static Inventory stock(int gold, params string[] ids)
	{
		Inventory inv = new Inventory();
		inv.setGold(gold);
		// Each id is added once, so a repeated id, such as the potion, builds one stack.
		foreach (string id in ids) inv.addItemInstance(def(id));
		return inv;
	}

	void openLoot(Inventory inv, GameActor target, bool stolen)
	{
		// The inventory is set before configure, which receives the title, the target actor and
		// whether what is taken counts as stolen.
		loot.setInventory(inv);
		loot.configure("Chest", target, stolen);
		open(MyGameMgr.TAG_GUI_LOOT);
	}

	[Fact]
	public void takeMovesTheGoldThenTheStackAndClosesWhenEmpty()
	{
		lootScreen();
		Inventory chest = stock(30, "potion_restore", "potion_restore", "potion_restore");
		openLoot(chest, null, false);
		// The gold comes first: the info text shows "30 Gold" before any item is picked.
		Assert.Equal("30 Gold", loot.txtBasicItemInfo.text);
		// The first Take moves only the 30 gold, and the window stays up. The second moves the
		// whole stack of three potions, which empties the chest and closes the grid.
		press(btnTake);
		Assert.Equal(30, bag.getGold());
		Assert.Equal(0, chest.getGold());
		Assert.True(grid(loot).isEnabled);
		press(btnTake);
		Assert.Equal(3, bag.findItembyId("potion_restore").currentQuantity);
		Assert.True(chest.isLootEmpty());
		Assert.False(grid(loot).isEnabled);
		noErrors();
	}

	[Fact]
	public void takeAllMovesEverythingMarkedStolenAndUnpauses()
	{
		lootScreen();
		Inventory shelf = stock(10, "sword_iron", "potion_restore", "potion_restore");
		// The game is paused before the loot opens, so the final assert shows TakeAll's close
		// unpausing it.
		GameMgr.instance.pauseGame();
		openLoot(shelf, null, true);
		press(btnTakeAll);
		Assert.Equal(10, bag.getGold());
		// Stolen loot keeps the flag on both the single sword and the potion stack of two.
		Assert.True(bag.findItembyId("sword_iron").isStolen);
		Assert.Equal(2, bag.findItembyId("potion_restore").currentQuantity);
		Assert.True(bag.findItembyId("potion_restore").isStolen);
		Assert.True(shelf.isLootEmpty());
		Assert.False(grid(loot).isEnabled);
		Assert.False(GameMgr.isPaused);
		noErrors();
	}

	static GameActorNpc npc(string name, Vector3 pos, float facing)
	{
		GameObject o = Scene.make(name);
		o.transform.position = pos;
		// Facing is a yaw in degrees about the y axis.
		o.transform.rotation = Quaternion.Euler(0f, facing, 0f);
		o.layer = MyGameMgr.LAYER_FRIENDLY;
		GameActorNpc n = o.AddComponent<GameActorNpc>();
		Scene.on(o);
		return n;
	}

	// --- the trade screens ---

	GuiInventoryTrade trade;
	SimplePushButton btnBuy, btnSell, tabSell;

	void tradeGui()
	{
		trade = screen<GuiInventoryTrade>(MyGameMgr.TAG_GUI_TRADE);
		trade.btnBuy = btnBuy = button("Buy", new Vector2(0.6f, 0.62f), trade.gameObject, DialogOption.CMD_BUY);
		trade.btnSell = btnSell = button("Sell", new Vector2(0.8f, 0.62f), trade.gameObject, DialogOption.CMD_SELL);
		// Only the sell tab carries the trade tag, so open shows it. Buy, Sell and the value
		// readout are untagged and left to the trade screen itself.
		tabSell = button("TabSell", new Vector2(0.6f, 0.02f), trade.gameObject, DialogOption.CMD_TRADE_MODE_SELL, null, MyGameMgr.TAG_GUI_TRADE);
		trade.elemTradeValue = readout("TradeValue", new Vector2(0.75f, 0.55f), null);
		Scene.on(trade.gameObject);
	}

	GameActorNpc tradeScreen(bool buysStolen)
	{
		level();
		tradeGui();
		GameActorNpc merchant = npc("Merchant", new Vector3(0f, 0f, 2f), 180f);
		// The shop stock comes from the loot definition "merchant1". The flag decides whether the
		// merchant takes stolen goods.
		merchant.merchantLootDefId = "merchant1";
		merchant.merchantBuyStolenItems = buysStolen;
		Host.frame();
		return merchant;
	}

	ItemInstance inShop(string id) { return trade.shopInventory.findItembyId(id); }

	[Fact]
	public void buyTakesThePriceAndRefusesWhenGoldIsShort()
	{
		GameActorNpc merchant = tradeScreen(false);
		bag.setGold(100);
		GuiInventoryTrade.instance.initTrade(merchant);
		open(MyGameMgr.TAG_GUI_TRADE);
		ItemInstance sword = inShop("sword_iron");
		pick(trade, sword);
		// The sword costs 60, so 100 gold leaves 40. The bought sword no longer shows in the shop.
		Assert.Equal("60", trade.elemTradeValue.textLabel.text);
		press(btnBuy);
		Assert.Equal("Are you sure you want to purchase?", dialog.txtMessage.text);
		press(dialog.btnConfirm);
		Assert.Equal(40, bag.getGold());
		Assert.NotNull(bag.findItembyId("sword_iron"));
		Assert.DoesNotContain(sword, shown(trade));
		pick(trade, inShop("bow_hunting"));
		press(btnBuy);
		press(dialog.btnConfirm);
		// The bow costs more than the 40 gold left, so the purchase is refused after the confirm.
		// The gold, the bag and the shop stock are all unchanged.
		Assert.Equal("Not enough gold", message);
		Assert.Equal(40, bag.getGold());
		Assert.Null(bag.findItembyId("bow_hunting"));
		Assert.NotNull(inShop("bow_hunting"));
		noErrors();
	}

	[Fact]
	public void sellPaysATenthAndStolenGoodsAreRefused()
	{
		GameActorNpc merchant = tradeScreen(false);
		ItemInstance sword = bag.addItemInstance(def("sword_iron"));
		GameActorPlayer.instance.equipItem(sword);	// worn, in hand on the model
		Transform model = GameActorPlayer.instance.getGameModel().transform;
		ItemInstance shield = bag.addItemInstance(def("shield_wood"));
		shield.isStolen = true;
		GuiInventoryTrade.instance.initTrade(merchant);
		open(MyGameMgr.TAG_GUI_TRADE);
		press(tabSell);
		pick(trade, sword);
		// The sword sells for 6, a tenth of its price of 60. Selling the worn sword also removes
		// it from the model.
		Assert.Equal("6", trade.elemTradeValue.textLabel.text);
		press(btnSell);
		Assert.Equal("Are you sure you want to sell?", dialog.txtMessage.text);
		press(dialog.btnConfirm);
		Assert.Equal(6, bag.getGold());
		Assert.False(bag.containsItemInstance(sword));
		Assert.Equal(0, model.childCount);
		pick(trade, shield);
		press(btnSell);
		// A stolen item is refused at once with a message, and no confirm dialog is shown.
		Assert.Equal("Sorry, I do not buy stolen goods.", message);
		Assert.False(dialog.isDialogEnabled());
		Assert.True(bag.containsItemInstance(shield));
		noErrors();
	}

	[Fact]
	public void specialShopFromTheMenuBuyOnlyWaitsWhileAConfirmedPurchaseGrantsAndSaves()
	{
		level();
		GuiInventoryTradeSpecial shop = screen<GuiInventoryTradeSpecial>(MyGameMgr.TAG_GUI_TRADE_SPECIAL);
		SimplePushButton buy = button("Buy", new Vector2(0.6f, 0.62f), shop.gameObject, DialogOption.CMD_BUY);
		shop.btnBuy = buy;
		shop.elemTradeValue = readout("TradeValue", new Vector2(0.75f, 0.55f), null);
		Scene.on(shop.gameObject);
		GameObject h = Scene.make("ShopTab");
		// The tab shows the menu tabs and the special shop together, through
		// BtnManageTaggedElements rather than open.
		h.AddComponent<BtnManageTaggedElements>().tagsToShow = new string[] { "GuiMenuTabs", MyGameMgr.TAG_GUI_TRADE_SPECIAL };
		SimplePushButton tab = button("Shop", new Vector2(0.1f, 0.02f), Scene.on(h), null, null, "GuiMenuTabs");
		tab.isEnabled = true;
		Host.frame();
		press(tab);
		Assert.Equal(5, shown(shop).Count);
		pick(shop, shop.shopInventory.findItembyId("iap_gold2"));
		Assert.Equal("Bag of Gold\nGold +500", shop.txtBasicItemInfo.text);
		// Buy does not grant anything: it shows the wait message, opens no dialog, disables itself
		// and leaves the gold at 0.
		press(buy);
		Assert.Equal("Please Wait . . .", message);
		Assert.False(dialog.isDialogEnabled() || buy.isEnabled);
		Assert.Equal(0, bag.getGold());
		// onBuyConfirm is called directly with the product id. It grants the item, so the gold
		// pack gives 500 gold and the gem pack gives three rubies.
		shop.onBuyConfirm("iap_gold2");
		Assert.Equal(500, bag.getGold());
		Assert.Equal("Purchase successful: \nBag of Gold", message);
		shop.onBuyConfirm("iap_gem_pack");
		Assert.Equal(3, bag.findItembyId("gem_ruby").currentQuantity);
		// A .sav file under persistentDataPath shows that the grants were saved.
		Assert.NotEmpty(Directory.GetFiles(Application.persistentDataPath, "*.sav", SearchOption.AllDirectories));
		noErrors();
	}

	// --- the lockpick screen ---

	GuiLockpick lockpick;
	KeyLock door;
	Vector2 unlockDir;

	void lockpickGui(int picks)
	{
		SimpleObject lk = Scene.element<SimpleObject>("Lock", new Vector2(0.5f, 0.5f), Vector2.zero);
		SimpleObject pk = Scene.element<SimpleObject>("Pick", new Vector2(0.5f, 0.5f), Vector2.zero);
		pk.myObject = Scene.on(Scene.make("PickModel", pk.transform));
		lockpick = Scene.element<GuiLockpick>("Lockpick", new Vector2(0.5f, 0.5f), Vector2.zero);
		// The lockpick screen is given an AudioSource on its own object and the lockpick tag.
		lockpick.gameObject.AddComponent<AudioSource>();
		lockpick.gameObject.tag = MyGameMgr.TAG_GUI_LOCKPICK;
		lockpick.isEnabled = false;
		lockpick.objLock = lk;
		lockpick.objLockpick1 = pk;
		lockpick.txtTitle = text("LockTitle", new Vector2(0.5f, 0.1f), MyGameMgr.TAG_GUI_LOCKPICK);
		foreach (SimpleGUIElement e in new SimpleGUIElement[] { lk, pk, lockpick }) Scene.on(e.gameObject);
		door = Scene.on(Scene.make("Door")).AddComponent<KeyLock>();
		// The picks go into the bag as a stack of the given count.
		bag.addItemInstances(def("Lockpick"), picks);
	}

	void lockpickScreen(int picks)
	{
		level();
		lockpickGui(picks);
		Host.frame();
		// the hidden direction setKeyLock will draw: one Range, then insideUnitCircle
		UnityEngine.Random.seed = 11;
		UnityEngine.Random.Range(0, 100);
		unlockDir = UnityEngine.Random.insideUnitCircle.normalized;
		// Reseeding to 11 makes setKeyLock replay exactly the draws just made, so unlockDir is its
		// hidden direction.
		UnityEngine.Random.seed = 11;
		lockpick.setKeyLock(door);
		open(MyGameMgr.TAG_GUI_LOCKPICK);
	}

	// Aims the pick (button up), then holds the button while dragging up by dy pixels.
	void pickAt(Vector2 dir, float dy)
	{
		Vector2 center = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		// The pointer is placed 150 px from the screen centre along dir. It is held there for two
		// frames with the button up, then moved and pressed for a single frame.
		Host.mousePosition = center + dir * 150f;
		Host.frames(2);
		Host.mousePosition += new Vector3(0f, dy, 0f);
		Host.setMouseButton(0, true);
		Host.frame();
		Host.setMouseButton(0, false);
	}

	[Fact]
	public void aBrokenPickIsUsedUpAndTheLastOneEndsLockpicking()
	{
		lockpickScreen(2);
		Assert.Equal("Pick Lock (Novice)", lockpick.txtTitle.text);
		// A pick aimed opposite the hidden direction and pushed 200 px breaks. With two picks one
		// is left, and the screen stays open.
		pickAt(-unlockDir, 200f);
		Host.frames(60);
		Assert.Equal(1, bag.findItembyId("Lockpick").currentQuantity);
		Assert.True(lockpick.isEnabled);
		pickAt(-unlockDir, 200f);
		Host.frames(60);
		// The last break empties the stack. The screen then closes with the message and leaves the
		// door locked.
		Assert.Null(bag.findItembyId("Lockpick"));
		Assert.Equal("You need a lockpick.", message);
		Assert.False(lockpick.isEnabled);
		Assert.True(door.isLocked());
		noErrors();
	}

	[Fact]
	public void aPickAlignedWithTheHiddenDirectionUnlocks()
	{
		lockpickScreen(1);
		// Aimed along the hidden direction, a press with no drag unlocks at once. The pick is not
		// used up, and the screen closes within 60 frames.
		pickAt(unlockDir, 0f);
		Assert.Equal(KeyLock.LockLevel.Unlocked, door.lockLevel);
		Host.frames(60);
		Assert.False(lockpick.isEnabled);
		Assert.NotNull(bag.findItembyId("Lockpick"));
		noErrors();
	}

	// --- inventory rules ---

	[Fact]
	public void inventoryGoldStacksCopiesAndEmptiness()
	{
		Inventory inv = new Inventory();
		// An inventory with no gold and no items is loot-empty, and gold alone makes it non-empty.
		Assert.True(inv.isLootEmpty());
		inv.setGold(10);
		Assert.False(inv.isLootEmpty());
		// Consuming more gold than is held fails and leaves the 10 untouched. Consuming exactly 10
		// succeeds and empties it again.
		Assert.False(inv.consumeGold(11));
		Assert.Equal(10, inv.getGold());
		Assert.True(inv.consumeGold(10));
		Assert.True(inv.isLootEmpty());
		ItemInstance potions = inv.addItemInstance(def("potion_restore"));
		inv.addItemInstance(def("potion_restore"));
		inv.addItemInstances(def("sword_iron"), 2);
		Assert.False(inv.isLootEmpty());
		// The two potions share one stack while the two swords stay separate, which makes 3
		// entries.
		Assert.Equal(3, inv.getAllItems().Count);	// one stack, two swords
		inv.getAllItems().Clear();
		// Clearing the returned list leaves the inventory as it was, so getAllItems hands out a
		// separate list.
		Assert.Equal(3, inv.getAllItems().Count);
		inv.consumeItemInstance(potions);
		// Consuming takes one from the stack, 2 to 1. The next consume takes it to 0 and removes
		// the stack.
		Assert.Equal(1, potions.currentQuantity);
		Assert.True(inv.containsItemInstance(potions));
		inv.consumeItemInstance(potions);
		Assert.False(inv.containsItemInstance(potions));
	}
}
