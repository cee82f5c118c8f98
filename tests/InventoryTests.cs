/*
 * Drives the equipment screen built by ItemTests.equipScreen through mouse clicks and checks the
 * bag, the world and the GUI afterwards. Each test puts item instances in the player's bag, opens
 * the GuiInventory tag, picks grid entries and presses action buttons, then confirms in the shared
 * dialog. The enchant tests reuse enchantOpensTheGemPickerWithThePlayersGems as their setup, so
 * they start with the gem picker open on the iron sword and a ruby picked.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The equipment screen's drop, enchant, filter tabs and menu model, on ItemTests' scene helpers.
public partial class ItemTests
{
	/// <summary>
	/// Gathers the itemId of every WorldItem in the scene, in the order FindObjectsOfType returns
	/// them. Items dropped from the bag appear here as WorldItems.
	/// </summary>
	static List<string> worldItems()
	{
		List<string> l = new List<string>();
		foreach (WorldItem w in Object.FindObjectsOfType(typeof(WorldItem))) l.Add(w.itemId);
		return l;
	}

	[Fact]
	public void twoDropsInARowEachDropWhatWasChosen()
	{
		equipScreen();
		bag.addItemInstance(def("shield_wood"));
		ItemInstance potion = bag.addItemInstance(def("potion_restore"));
		ItemInstance sword = bag.addItemInstance(def("sword_iron"));
		open("GuiInventory");
		pick(equip, potion);
		press(btnDrop);
		press(dialog.btnConfirm);
		press(btnDrop);	// the Drop button is gone: nothing else is dropped
		press(dialog.btnConfirm);
		pick(equip, sword);
		press(btnDrop);
		press(dialog.btnConfirm);
		// The shield was never picked, so it is the only item left. Two items were dropped, not
		// three, even though Drop and Confirm were pressed three times.
		Assert.Equal(new string[] { "shield_wood" }, bag.getAllItems().ConvertAll(ii => ii.def.id));
		Assert.Equal(new string[] { "potion_restore", "sword_iron" }, worldItems().ToArray());
		noErrors();
	}

	[Fact]
	public void aDroppedWornSwordLeavesTheModel()
	{
		equipScreen();
		ItemInstance sword = bag.addItemInstance(def("sword_iron"));
		open("GuiInventory");
		pick(equip, sword);
		press(btnEquip);
		Transform model = GameActorPlayer.instance.getGameModel().transform;
		// The equipped sword hangs under the player model's transform as its only child. Dropping
		// it must remove that child.
		Assert.Equal(1, model.childCount);
		press(btnDrop);
		press(dialog.btnConfirm);
		Assert.Equal(0, model.childCount);
		noErrors();
	}

	[Fact]
	public void theMenusEquipmentIsOnTheModelsLayer()
	{
		equipScreen();
		// The equip grid is listed as a container that shows the equipment model, so opening the
		// screen moves the model and its worn sword onto the post-GUI layer.
		game.containerShowEquipModel = new SimpleGUIContainer[] { grid(equip) };
		bag.equipItem(bag.addItemInstance(def("sword_iron")));
		open("GuiInventory");
		GameModel model = GameActorPlayer.instance.getGameModel();
		Assert.Equal(MyGameMgr.LAYER_POST_GUI, model.gameObject.layer);
		Assert.Equal(MyGameMgr.LAYER_POST_GUI, model.transform.GetChild(0).gameObject.layer);
		noErrors();
	}

	[Fact]
	public void onlyTheChosenFilterTabLooksActive()
	{
		equipScreen();
		bag.addItemInstance(def("sword_iron"));
		open("GuiInventory");
		// The tabs are made in the order all, WEAPON, ARMOR, so child 1 is the weapon tab. The
		// chosen tab must be the only one not tinted grey.
		press(filters.getChildren()[1]);
		Assert.Equal(Color.grey, ((SimpleGUIMesh)filters.getChildren()[0]).color);
		Assert.NotEqual(Color.grey, ((SimpleGUIMesh)filters.getChildren()[1]).color);
		Assert.Equal(Color.grey, ((SimpleGUIMesh)filters.getChildren()[2]).color);
		noErrors();
	}

	[Fact]
	public void okPutsTheRubysEnhancementOnTheSwordAndUsesOneRuby()
	{
		enchantOpensTheGemPickerWithThePlayersGems();	// the picker on the sword, two rubies, one picked
		GuiInventoryEnhance gems = equip.inventoryEnhance;
		ItemInstance sword = bag.findItembyId("sword_iron");
		// The weapon damage is measured directly, with the seed fixed to 7 before each calcDamage,
		// so any random part repeats. The change in damage is then the ruby alone: 2 more.
		ActorWeapon weapon = new ActorWeapon(GameActorPlayer.instance, sword);
		Random.seed = 7;
		float before = weapon.calcDamage();
		press(gems.btnOK);
		// The sword holds exactly one enhancement, and its source is the ruby definition's own
		// enhancement object, not a copy.
		Assert.Same(def("gem_ruby").enhancement, Assert.Single(sword.listEnhancements).defSrc);
		// Two rubies were held, so one is left after the enchant.
		Assert.Equal(1, bag.findItembyId("gem_ruby").currentQuantity);
		Assert.Equal("Ruby (1)", gems.enhancementPanel.txtEnhancements.text);
		Assert.StartsWith("Iron Sword\n", gems.txtBasicItemInfo.text);
		Random.seed = 7;
		Assert.Equal(before + 2, weapon.calcDamage());
		noErrors();
	}

	[Fact]
	public void withNoGemLeftOkStaysHidden()
	{
		enchantOpensTheGemPickerWithThePlayersGems();
		GuiInventoryEnhance gems = equip.inventoryEnhance;
		// The first OK uses a ruby, leaving one. The remaining one is then picked and applied too.
		press(gems.btnOK);
		pick(gems, Assert.Single(shown(gems)));
		press(gems.btnOK);
		Assert.Empty(shown(gems));
		// When the last ruby is used, its stack leaves the bag altogether rather than staying at
		// quantity 0.
		Assert.Null(bag.findItembyId("gem_ruby"));
		Assert.False(gems.btnOK.isEnabled);
		press(gems.btnOK);
		// Pressing OK while it is disabled adds nothing, so the count stays at the two
		// enhancements already made.
		Assert.Equal(2, bag.findItembyId("sword_iron").listEnhancements.Count);
		noErrors();
	}

	[Fact]
	public void aFourthEnhancementIsRefusedAndKeepsTheRuby()
	{
		enchantOpensTheGemPickerWithThePlayersGems();
		// The setup left one ruby after its pick? No: the setup applied none. It held two, and two
		// more make four before the loop.
		bag.addItemInstances(def("gem_ruby"), 2);
		open("GuiInventory");
		pick(equip, bag.findItembyId("sword_iron"));
		press(btnEnchant);
		GuiInventoryEnhance gems = equip.inventoryEnhance;
		for (int i = 0; i < 4; i++)
		{
			// Four picks of the first shown gem, each followed by OK. The first three apply,
			// leaving 4 - 3 = 1 ruby. The fourth is refused with the message, and the last ruby
			// stays in the bag.
			pick(gems, shown(gems)[0]);
			press(gems.btnOK);
		}
		Assert.Equal("This item cannot hold more enhancements.", message);
		Assert.Equal(3, bag.findItembyId("sword_iron").listEnhancements.Count);
		Assert.Equal(1, bag.findItembyId("gem_ruby").currentQuantity);
		noErrors();
	}
}
