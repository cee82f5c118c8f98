/*
 * Tests the player's HUD controls and NPC behaviour in a scene stepped one frame at a time through
 * Host. Static helpers build a level, HUD buttons carrying a handler component, screen quads, NPCs
 * assembled as a level holds them, and blocking solids; the helpers are internal so that other
 * test classes reuse them. Input is fed by setting Host's mouse and key state and running frames,
 * and each test ends with noErrors. Frame counts stand for time: the patrol's 7.2 s is checked as
 * 340 to 390 frames, about fifty a second, which is why fifty frames pass before each toggle the
 * once-per-second tests expect to work.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using StateId = ActorState.StateId;

public class ActorTests : GameTest
{
	// A game level with its GUI; the player stands at the origin.
	internal static GameActorPlayer level()
	{
		Scene.gui();
		Scene.game();
		return GameActorPlayer.instance;
	}

	// A HUD push button with handler T (hold: sendActivateEvent, as the scene sets it for hold buttons).
	internal static SimplePushButton button<T>(float x, bool hold = false, string tag = null, bool shown = true, Action<T> set = null) where T : SimpleEventHandler
	{
		SimplePushButton b = Scene.element<SimplePushButton>("Hud" + typeof(T).Name, new Vector2(x, 0.8f), Vector2.one, null, "");
		b.sendActivateEvent = hold;
		b.isEnabled = shown;
		if (tag != null) b.gameObject.tag = tag;
		T h = b.gameObject.AddComponent<T>();
		// The set callback runs after the handler is added but before Scene.on, so fields such as
		// camMode or attId are in place before the button goes live.
		if (set != null) set(h);
		Scene.on(b.gameObject);
		return b;
	}

	internal static SimpleQuad quad(string tag, bool shown)
	{
		// Tests read the quad's isEnabled to tell whether the screen with that tag is shown.
		SimpleQuad q = Scene.element<SimpleQuad>(tag, new Vector2(0.5f, 0.2f), Vector2.one, null, "");
		q.gameObject.tag = tag;
		q.isEnabled = shown;
		Scene.on(q.gameObject);
		return q;
	}

	/// <summary>
	/// press leaves the button down, so a hold lasts until release, and each of the two runs one
	/// frame. tap spends two frames per key, one down and one up.
	/// </summary>
	internal static void press(SimpleGUIElement b) { Host.mousePosition = b.r.getCenter(); Host.setMouseButton(0, true); Host.frame(); }
	internal static void release() { Host.setMouseButton(0, false); Host.frame(); }
	static void tap(KeyCode k) { Host.setKey(k, true); Host.frame(); Host.setKey(k, false); Host.frame(); }

	// An NPC built as a level holds it: actor, controller, capsule, model with a skinned mesh, state manager.
	internal static GameActorNpc npc<T>(string name, Vector3 pos, StateId defaultState, Action<T> set = null) where T : ActorStateMgr
	{
		GameObject o = Scene.make(name);
		o.transform.position = pos;
		// NPCs start on the enemy layer. The set callback runs before Scene.on and may change
		// that, as the friendly ones do.
		o.layer = MyGameMgr.LAYER_ENEMY;
		GameActorNpc n = o.AddComponent<GameActorNpc>();
		o.AddComponent<ActorController>();
		o.AddComponent<CharacterController>();
		GameObject m = Scene.on(Scene.make("Model", o.transform));
		m.AddComponent<GameModel>();
		Scene.on(Scene.make("Body", m.transform)).AddComponent<SkinnedMeshRenderer>();
		T s = o.AddComponent<T>();
		s.defaultStateId = defaultState;
		// The state manager gets no preset state data; tests that need some add it in set, as the
		// patrol route does.
		s.basicStateData = new BasicStateData[0];
		if (set != null) set(s);
		Scene.on(o);
		return n;
	}

	static GameObject solid(Vector3 pos, int layer)
	{
		// Each solid is a box collider on a chosen layer; the combat test uses them to fill
		// flanking spots.
		GameObject o = Scene.make("Solid");
		o.transform.position = pos;
		o.layer = layer;
		o.AddComponent<BoxCollider>();
		return Scene.on(o);
	}

	internal static ItemInstance equip(GameActor a, string id)
	{
		ItemInstance ii = a.inventory.addItemInstance(ItemDefMgr.getItemDef(id));
		a.inventory.equipItem(ii);
		return ii;
	}

	[Fact]
	public void blockButtonBlocksWhileHeld()
	{
		GameActorPlayer p = level();
		SimplePushButton b = button<BtnBlock>(0.5f, true);
		// One frame lets the button start before it is pressed; BLOCK lasts only while the mouse
		// is held.
		Host.frame();
		press(b);
		Assert.Equal(GameActor.CombatState.BLOCK, p.combatState);
		release();
		Assert.Equal(GameActor.CombatState.MELEE_IDLE, p.combatState);
		noErrors();
	}

	// press jumps (the arc lands after 2v/g = 0.67 s); the release does nothing
	[Fact]
	public void jumpButtonJumpsOnPressOnly()
	{
		GameActorPlayer p = level();
		SimplePushButton b = Scene.element<SimplePushButton>("BtnJump", new Vector2(0.5f, 0.8f), Vector2.one);
		b.sendActivateEvent = true;
		b.elemData1 = "Jump";
		b.gameObject.AddComponent<BtnJump>();
		Scene.on(b.gameObject);
		Host.frame();
		press(b);
		// Five frames into the jump the player is above 0.3, and by frame forty-five the arc has
		// landed at 0. The release starts nothing, so five more frames leave the height at 0.
		Host.frames(5);
		Assert.True(p.transform.position.y > 0.3f);
		Host.frames(40);
		Assert.Equal(0f, p.transform.position.y, 0.001f);
		release();
		Host.frames(5);
		Assert.Equal(0f, p.transform.position.y, 0.001f);
		noErrors();
	}

	// taps 0.6 s apart do nothing; within 0.5 s a dodge of dodgeSpeed * 2v/g = 4 units
	[Fact]
	public void doubleTapOfAOrDDodgesSideways()
	{
		GameActorPlayer p = level();
		button<BtnJump>(0.5f, true);
		Host.frames(30);
		// Each tap spends two frames, so the A taps land 32 frames apart. The D taps are only two
		// frames apart and give the dodge along +x.
		tap(KeyCode.A);
		Host.frames(30);
		tap(KeyCode.A);
		Assert.Equal(0f, p.transform.position.x);
		tap(KeyCode.D);
		tap(KeyCode.D);
		Host.frames(40);
		Assert.Equal(4f, p.transform.position.x, 0.01f);
		Assert.Equal(0f, p.transform.position.y, 0.001f);
		noErrors();
	}

	[Fact]
	public void magicButtonReadiesAndCastsTheSpellAndHidesWithoutOne()
	{
		GameActorPlayer p = level();
		ItemInstance staff = equip(p, "staff_fire");
		SimplePushButton b = button<BtnMagic>(0.5f, true);
		Host.frame();
		press(b);
		Assert.Equal(GameActor.CombatState.MAGIC_READY, p.combatState);
		release();
		Assert.Equal(GameActor.CombatState.MELEE_IDLE, p.combatState);
		Assert.True(b.isEnabled);
		// Once the staff is unequipped there is no spell, and one frame is enough for the button
		// to hide.
		p.inventory.unequipItem(staff);
		Host.frame();
		Assert.False(b.isEnabled);
		noErrors();
	}

	[Fact]
	public void autoRunButtonRunsForwardUntilClearedAndIgnoredWhenDead()
	{
		GameActorPlayer p = level();
		SimplePushButton b = button<BtnToggleAutoRun>(0.5f);
		Host.frame();
		Scene.click(b.r.getCenter());
		// Ten frames of auto-run carry the player past 0.9 on z. After the second click the player
		// gains exactly 0.1 more over the next ten frames, and with health 0 the click leaves
		// autoMove off.
		Host.frames(10);
		float z = p.transform.position.z;
		Assert.True(z > 0.9f);
		Scene.click(b.r.getCenter());
		Host.frames(10);
		Assert.Equal(z + 0.1f, p.transform.position.z, 0.001f);
		p.health = 0;
		Scene.click(b.r.getCenter());
		Assert.False(p.autoMove);
		noErrors();
	}

	[Fact]
	public void cameraButtonTapTogglesViewOncePerSecondAndDismounts()
	{
		GameActorPlayer p = level();
		SimplePushButton b = button<BtnToggleCameraMode>(0.5f, true);
		Host.frames(50);
		// Fifty frames first clear the once-per-second wait. The click that follows at once is
		// ignored and the mode stays First; in Ride mode a click dismounts and goes to Third.
		Scene.click(b.r.getCenter());
		Assert.Equal(CameraMgr.Mode.First, CameraMgr.instance.cameraModeId);
		Scene.click(b.r.getCenter());
		Assert.Equal(CameraMgr.Mode.First, CameraMgr.instance.cameraModeId);
		Host.frames(50);
		Scene.click(b.r.getCenter());
		Assert.Equal(CameraMgr.Mode.Third, CameraMgr.instance.cameraModeId);
		p.isRiding = true;
		CameraMgr.instance.cameraModeId = CameraMgr.Mode.Ride;
		Host.frames(50);
		Scene.click(b.r.getCenter());
		Assert.False(p.isRiding);
		Assert.Equal(CameraMgr.Mode.Third, CameraMgr.instance.cameraModeId);
		noErrors();
	}

	[Fact]
	public void cameraButtonHeldHidesUnlessSeen()
	{
		GameActorPlayer p = level();
		MyGameMgr g = MyGameMgr.getInstance();
		SimplePushButton b = button<BtnToggleCameraMode>(0.5f, true);
		Host.frames(50);
		// A press held for 45 frames toggles sneaking and leaves the camera mode at Third.
		press(b);
		Host.frames(45);
		release();
		Assert.True(p.isSneaking);
		Assert.Equal(CameraMgr.Mode.Third, CameraMgr.instance.cameraModeId);
		press(b);
		Host.frames(45);
		release();
		Assert.False(p.isSneaking);
		// an NPC 5 ahead, facing the player
		npc<ActorStateMgr>("Watcher", new Vector3(0, 0, 5), StateId.WAIT).transform.rotation = Quaternion.Euler(0, 180, 0);
		// With the watcher facing the player the hold fails: sneaking stays off and the HUD
		// message reads "Hide failed.".
		press(b);
		Host.frames(45);
		release();
		Assert.False(p.isSneaking);
		Assert.Equal("Hide failed.", g.elemGameMessage.textLabel.text);
		noErrors();
	}

	[Fact]
	public void cameraOnlyButtonTogglesOncePerSecondOrDismounts()
	{
		GameActorPlayer p = level();
		SimplePushButton b = button<BtnToggleCameraModeOnly>(0.5f);
		Host.frames(50);
		Scene.click(b.r.getCenter());
		// The second click comes too soon and is ignored. While riding, a click only dismounts and
		// keeps First; the next click, with no frame between, still switches to Third.
		Scene.click(b.r.getCenter());
		Assert.Equal(CameraMgr.Mode.First, CameraMgr.instance.cameraModeId);
		Host.frames(50);
		p.isRiding = true;
		Scene.click(b.r.getCenter());
		Assert.False(p.isRiding);
		Assert.Equal(CameraMgr.Mode.First, CameraMgr.instance.cameraModeId);
		Scene.click(b.r.getCenter());
		Assert.Equal(CameraMgr.Mode.Third, CameraMgr.instance.cameraModeId);
		noErrors();
	}

	[Fact]
	public void setCameraButtonSetsItsMode()
	{
		level();
		SimplePushButton b = button<BtnSetCameraMode>(0.5f, set: h => h.camMode = CameraMgr.Mode.First);
		Host.frame();
		Scene.click(b.r.getCenter());
		Assert.Equal(CameraMgr.Mode.First, CameraMgr.instance.cameraModeId);
		noErrors();
	}

	[Fact]
	public void stealthButtonTogglesSneakOncePerSecondAndRefusesWhenRiding()
	{
		GameActorPlayer p = level();
		SimplePushButton b = button<BtnToggleStealthMode>(0.5f);
		Host.frames(50);
		Scene.click(b.r.getCenter());
		// The click inside the same second is ignored, so sneaking stays on. Later, riding makes
		// the click refuse with a message.
		Scene.click(b.r.getCenter());
		Assert.True(p.isSneaking);
		Host.frames(50);
		Scene.click(b.r.getCenter());
		Assert.False(p.isSneaking);
		p.isRiding = true;
		Host.frames(50);
		Scene.click(b.r.getCenter());
		Assert.False(p.isSneaking);
		Assert.Equal("You can't hide right now.", MyGameMgr.getInstance().elemGameMessage.textLabel.text);
		noErrors();
	}

	[Fact]
	public void stickDragMovesThePlayer()
	{
		GameActorPlayer p = level();
		VirtualStick s = Scene.element<VirtualStick>("Stick", new Vector2(0.05f, 0.5f), Vector2.zero);
		s.gameObject.AddComponent<BtnPlayerStick>();
		Scene.on(s.gameObject);
		Host.frame();
		// The stick has zero size. Pressing at (200, 100) and moving to (200, 180) pushes it 80 px
		// up, which moves the player along +z with no drift on x.
		Host.mousePosition = new Vector2(200, 100);
		Host.setMouseButton(0, true);
		Host.frame();
		Host.mousePosition = new Vector2(200, 180);
		Host.frames(10);
		Assert.True(p.transform.position.z > 0.5f);
		Assert.Equal(0f, p.transform.position.x, 0.001f);
		noErrors();
	}

	[Fact]
	public void swipeLookAreaTurnsThePlayerOncePlayStarts()
	{
		GameActorPlayer p = level();
		AnimatedButton area = Scene.element<AnimatedButton>("LookArea", new Vector2(0.5f, 0.5f), new Vector2(4f, 4f));
		area.gameObject.AddComponent<BtnSwipeLook>();
		Scene.on(area.gameObject);
		// One frame runs first so the look area is live before the drag.
		Host.frame();
		Vector2 c = area.r.getCenter();
		Scene.drag(c, c + new Vector2(100f, 0f));
		// 100 px at half speed, sensitivity 50, 0.01 degrees per pixel and unit
		Assert.Equal(25f, p.transform.eulerAngles.y, 0.5f);
		noErrors();
	}

	[Fact]
	public void applyCustomizeCopiesHeadShapeAndReleasesTheEvent()
	{
		GameActorPlayer p = level();
		p.gameModelEquip = Scene.on(Scene.make("ModelGui")).AddComponent<GameModel>();
		p.gameModelThird.customHeadMeshModMgr.values = new float[] { 0.3f, 0.7f };
		// The flag is cleared first so the assert shows the button set it. The values are copied
		// from the third-person model onto the equip model.
		EvtWaitForGuiCustomize.isCustomizeDone = false;
		SimplePushButton b = button<BtnApplyCustomize>(0.5f);
		Host.frame();
		Scene.click(b.r.getCenter());
		Assert.Equal(new float[] { 0.3f, 0.7f }, p.gameModelEquip.customHeadMeshModMgr.values);
		Assert.True(EvtWaitForGuiCustomize.isCustomizeDone);
		noErrors();
	}

	[Fact]
	public void applyProfessionGivesTheChosenBonuses()
	{
		GameActorPlayer p = level();
		// currentProfession is static, so it is reset to 0 so that one cycle click always reaches
		// Ranger whatever other tests did.
		CycleProfession.currentProfession = 0;
		SimplePushButton cycle = button<CycleProfession>(0.2f), apply = button<BtnApplyProfession>(0.7f);
		Host.frame();
		Scene.click(cycle.r.getCenter());
		Scene.click(apply.r.getCenter());
		Assert.Equal("Ranger", cycle.textLabel.text);
		Assert.Equal(5, p.attMgr.getAttributeValueInt(Attribute.AttributeId.BOW));
		Assert.Equal(3, p.attMgr.getAttributeValueInt(Attribute.AttributeId.STEALTH_ACTION));
		Assert.Equal(0, p.attMgr.getAttributeValueInt(Attribute.AttributeId.DEFEND));
		noErrors();
	}

	[Fact]
	public void statsTabOpensIncreasePanelWithPointsElseStatsWithSkillLines()
	{
		GameActorPlayer p = level();
		SimplePushButton tab = button<BtnStats>(0.1f, tag: "GuiMenuTabs");
		SimpleQuad increase = quad("GuiIncreaseAtts", false), other = quad("GuiMap", true);
		SimplePushButton skill = button<BtnSkillSummary>(0.5f, tag: "GuiStats", shown: false, set: h => h.attId = Attribute.AttributeId.BLADE);
		Host.frame();
		// With two points to spend, the tab opens the increase panel and hides the map and skill
		// line. With none, it opens the stats, whose BLADE line pads the name to the value with 14
		// spaces.
		p.attMgr.attributePointsToSpend = 2;
		Scene.click(tab.r.getCenter());
		Assert.True(tab.isEnabled && increase.isEnabled);
		Assert.False(skill.isEnabled || other.isEnabled);
		p.attMgr.attributePointsToSpend = 0;
		p.attMgr.getAttribute(Attribute.AttributeId.BLADE).modifyBase(7);
		Scene.click(tab.r.getCenter());
		Assert.True(tab.isEnabled && skill.isEnabled);
		Assert.False(increase.isEnabled);
		Assert.Equal("Blade" + new string(' ', 14) + "7", skill.textLabel.text);
		noErrors();
	}

	[Fact]
	public void increasePanelSpendsPointsThenShowsOnlyStats()
	{
		GameActorPlayer p = level();
		p.attMgr.attributePointsToSpend = 2;
		SimplePushButton tab = button<BtnStats>(0.1f, tag: "GuiMenuTabs");
		SimpleQuad stats = quad("GuiStats", false);
		SimpleGUIContainer box = Scene.element<SimpleGUIContainer>("Atts", new Vector2(0.5f, 0.3f), Vector2.zero);
		box.gameObject.tag = "GuiIncreaseAtts";
		box.isEnabled = false;
		List<SimpleQuad> rows = new List<SimpleQuad>();
		foreach (string a in new string[] { "STRENGTH", "AGILITY" })
		{
			SimpleQuad row = Scene.element<SimpleQuad>(a, Vector2.zero, Vector2.one, box.transform, "");
			// Each row's elemData1 names its attribute, STRENGTH first, and on opening the panel
			// describes the first row.
			row.elemData1 = a;
			rows.Add(row);
			Scene.on(row.gameObject);
		}
		GuiIncreaseAttsPanel panel = box.gameObject.AddComponent<GuiIncreaseAttsPanel>();
		panel.txtAttDesc = Scene.on(Scene.make("Desc", SimpleGUI.instance.transform)).AddComponent<SimpleText>();
		panel.txtPointsRemaining = Scene.on(Scene.make("Points", SimpleGUI.instance.transform)).AddComponent<SimpleText>();
		Scene.on(box.gameObject);
		SimplePushButton plus = Scene.element<SimplePushButton>("Plus", new Vector2(0.9f, 0.8f), Vector2.one);
		plus.elemData1 = "IncreaseAtt";
		// objHandler points the plus button at the panel's object, which receives IncreaseAtt.
		plus.objHandler = box.gameObject;
		plus.gameObject.tag = "GuiIncreaseAtts";
		Scene.on(plus.gameObject);
		Host.frame();
		Scene.click(tab.r.getCenter());
		Assert.Equal("Attribute Points:\n2", panel.txtPointsRemaining.text);
		Assert.Equal(Attribute.attInfo[Attribute.AttributeId.STRENGTH].desc, panel.txtAttDesc.text);
		// One plus raises STRENGTH's shown value from 10 to 11 and leaves one point. The second
		// spends the last point, hides the panel and its button, and shows the stats screen.
		Scene.click(plus.r.getCenter());
		Assert.Equal("STRENGTH  11", rows[0].textLabel.text);
		Assert.Equal("AGILITY  10", rows[1].textLabel.text);
		Assert.Equal("Attribute Points:\n1", panel.txtPointsRemaining.text);
		Scene.click(plus.r.getCenter());
		Assert.Equal(2, p.attMgr.getAttributeValueInt(Attribute.AttributeId.STRENGTH));
		Assert.Equal(0, p.attMgr.attributePointsToSpend);
		Assert.True(tab.isEnabled && stats.isEnabled);
		Assert.False(box.isEnabled || plus.isEnabled);
		noErrors();
	}

	[Fact]
	public void animationToolMakesModelKinematicAndSpinsItWhileDragging()
	{
		GameObject target = Scene.make("Target");
		target.AddComponent<GameModel>();
		Rigidbody bone = Scene.on(Scene.make("Bone", target.transform)).AddComponent<Rigidbody>();
		Scene.on(target);
		GameObject tool = Scene.make("Tool");
		tool.AddComponent<AnimationTool>().objTarget = target;
		Scene.on(tool);
		// Pressing at (100, 100) makes the model's bones kinematic. The 50 px drag turns the
		// model; eulerAngles wraps into [0, 360), so 330 is a turn of −30°, and the 150 px moved
		// after release must add nothing.
		Host.mousePosition = new Vector2(100, 100);
		Host.setMouseButton(0, true);
		Host.frame();
		Assert.True(bone.isKinematic);
		Host.mousePosition = new Vector2(150, 100);
		Host.frame();
		Host.setMouseButton(0, false);
		Host.frame();
		Host.mousePosition = new Vector2(300, 100);
		Host.frame();
		Assert.Equal(330f, target.transform.eulerAngles.y, 0.01f);
		noErrors();
	}

	// the first state is GUARD (3 s), then the default one
	[Fact]
	public void npcGuardsThenRoamsWithinRangeOfHome()
	{
		level();
		// The fixed seed gives the same roam spot on every run. At twenty frames the NPC is in
		// GUARD; 190 frames in, past the 3 s guard, it is in ROAM. After 150 more, the seek spot
		// lies 0.6 to 4 from home and the NPC within 0.51 of it.
		UnityEngine.Random.seed = 5;
		Vector3 home = new Vector3(20, 0, 0);
		GameActorNpc n = npc<ActorStateMgr>("Roamer", home, StateId.ROAM, s => s.roamRange = 4f);
		ActorStateMgr m = n.GetComponent<ActorStateMgr>();
		Host.frames(20);
		Assert.Equal(StateId.GUARD, m.getCurrentStateId());
		Host.frames(170);
		Assert.Equal(StateId.ROAM, m.getCurrentStateId());
		Host.frames(150);
		Vector3 seek = n.GetComponent<ActorController>().seekPos;
		Assert.InRange(Vector3.Distance(seek, home), 0.6f, 4f);
		Assert.InRange(Vector3.Distance(n.transform.position, seek), 0f, 0.51f);
		noErrors();
	}

	[Fact]
	public void npcPatrolsItsRouteToTheEndAndBack()
	{
		level();
		Transform a = Scene.on(Scene.make("P0")).transform, b = Scene.on(Scene.make("P1")).transform;
		a.position = new Vector3(20, 0, 0);
		b.position = new Vector3(20, 0, 6);
		// The route runs from z 0 to z 6 with a 1 s wait at the end. f keeps counting across both
		// legs, so the way back must finish before frame 1000 in all.
		ActorStateDataPatrol route = new ActorStateDataPatrol { tRoutePoints = new Transform[] { a, b }, delayAtEnd = 1 };
		GameActorNpc n = npc<ActorStateMgr>("Guard", a.position, StateId.PATROL, s => s.listCustomStateData.Add(new CustomStateData { id = StateId.PATROL, data = route }));
		int f = 0;
		while (n.transform.position.z < 5.4f && f++ < 600) Host.frame();
		Assert.Equal(StateId.PATROL, n.GetComponent<ActorStateMgr>().getCurrentStateId());
		Assert.InRange(f, 340, 390);	// guard 3.5 s, 1 s at the end, 2.7 s walk
		while (n.transform.position.z > 0.6f && f++ < 1000) Host.frame();
		Assert.True(f < 1000);
		noErrors();
	}

	// a body with loot stays until it is emptied; an empty one goes after 5 s
	[Fact]
	public void deadNpcLeavesLootUntilTakenThenIsRemoved()
	{
		level();
		GameActorNpc rich = npc<ActorStateMgr>("Rich", new Vector3(10, 0, 0), StateId.WAIT);
		GameActorNpc poor = npc<ActorStateMgr>("Poor", new Vector3(-10, 0, 0), StateId.WAIT);
		rich.inventory.addItemInstance(ItemDefMgr.getItemDef("gem_ruby"));
		Host.frames(20);
		// Rich carries a ruby and Poor nothing, and both die on the same frame.
		rich.health = poor.health = 0;
		Host.frames(20);
		Assert.Equal(StateId.DEAD, rich.GetComponent<ActorStateMgr>().getCurrentStateId());
		Assert.Equal(MyGameMgr.LAYER_DEAD, rich.gameObject.layer);
		// Only the body with loot gets a "(dead)" object holding a LootContainer.
		Assert.NotNull(GameObject.Find("Rich (dead)").GetComponent<LootContainer>());
		Assert.Null(GameObject.Find("Poor (dead)"));
		Host.frames(340);
		// By 360 frames after death the empty body is gone while the looted one stays. Clearing
		// its inventory has it removed within 150 more frames.
		Assert.True(poor == null);
		Assert.False(rich == null);
		rich.inventory.clear();
		Host.frames(150);
		Assert.True(rich == null);
		noErrors();
	}

	[Fact]
	public void stateRequestsLastCallerWinsAndDataIsMadeSimple()
	{
		level();
		ActorStateMgr m = npc<ActorStateMgr>("Npc", new Vector3(20, 0, 0), StateId.NONE).GetComponent<ActorStateMgr>();
		Host.frames(20);
		// Of the two requests, the later one, FORAGE, is the one readyState() enters. A
		// readyState() with no request pending enters GUARD.
		m.readyState(StateId.WAIT);
		m.readyState(StateId.FORAGE);
		m.readyState();
		Host.frames(13);
		Assert.Equal(StateId.FORAGE, m.getCurrentStateId());
		m.readyState();
		Host.frames(13);
		Assert.Equal(StateId.GUARD, m.getCurrentStateId());
		// With false the simple data is made and stored, so getStateData returns the same object.
		// With true an existing entry comes back as it is, while a missing one yields fresh data
		// that is not stored.
		ActorStateDataSimple made = m.getStateDataSimple(StateId.APPROACH, false);
		Assert.Same(made, m.getStateData(StateId.APPROACH));
		m.setStateData(StateId.LEAD, new ActorStateDataPatrol());
		Assert.Same(m.getStateDataSimple(StateId.LEAD, true), m.getStateData(StateId.LEAD));
		Assert.NotNull(m.getStateDataSimple(StateId.RANGED_ATTACK, true));
		Assert.Null(m.getStateData(StateId.RANGED_ATTACK));
		noErrors();
	}

	// preferred range 2 - 1 + 0.5; a pick rests minInterval after its last entry
	[Fact]
	public void combatPickByRangeAndFlankingSpotAvoidsOtherNpcs()
	{
		GameActorPlayer p = level();
		GameActorNpc n = npc<ActorStateMgrNpc>("Fighter", new Vector3(0, 0, 6), StateId.WAIT);
		ActorStateMgrNpc m = n.GetComponent<ActorStateMgrNpc>();
		n.meleeStateWeightInfoMgr.list.Clear();
		// The melee list holds only FLURRY, with weights 1 and 3, and the preferred range works
		// out to 1.5. At z 6 the NPC is out of range, so CLOSE_MELEE comes next; at 1.2 FLURRY is
		// picked, and once entered it rests, so LUNGE follows.
		n.meleeStateWeightInfoMgr.list.Add(new StateWeightInfo(StateId.FLURRY, 1f, 3f));
		Host.frames(20);
		Assert.Equal(StateId.CLOSE_MELEE, m.getNextState());
		n.transform.position = new Vector3(0, 0, 1.2f);
		Assert.Equal(StateId.FLURRY, m.getNextState());
		m.readyState(StateId.FLURRY);
		Host.frames(13);
		Assert.Equal(StateId.LUNGE, m.getNextState());
		// The first flanking spot is 2 to the player's right, and a solid on the friendly or the
		// enemy layer blocks a spot. The pick then moves to the left, then behind-left; with all
		// four side and rear spots taken and the NPC back at z 6, it goes to 2 ahead.
		Assert.Equal(new Vector3(2, 0, 0), m.getBaseAttackPosition(p));
		solid(new Vector3(2, 0, 0), MyGameMgr.LAYER_FRIENDLY);
		Assert.Equal(new Vector3(-2, 0, 0), m.getBaseAttackPosition(p));
		solid(new Vector3(-2, 0, 0), MyGameMgr.LAYER_ENEMY);
		Assert.Equal(new Vector3(-2, 0, -2), m.getBaseAttackPosition(p));
		solid(new Vector3(-2, 0, -2), MyGameMgr.LAYER_ENEMY);
		solid(new Vector3(2, 0, -2), MyGameMgr.LAYER_ENEMY);
		n.transform.position = new Vector3(0, 0, 6);
		Assert.Equal(new Vector3(0, 0, 2), m.getBaseAttackPosition(p));
		noErrors();
	}

	[Fact]
	public void bumpingIntoThePlayerStopsTheMoveButWallsDoNot()
	{
		GameActorPlayer p = level();
		// The wall stands 1.3 ahead of the walker. Moving 0.5 along z into it keeps MOVE_FORWARD,
		// while moving 0.8 toward the player at the origin ends 0.8 away and sets IDLE.
		p.gameObject.layer = MyGameMgr.LAYER_PLAYER;
		GameActorNpc n = npc<ActorStateMgr>("Walker", new Vector3(1.6f, 0, 0), StateId.WAIT);
		Host.frames(20);
		solid(new Vector3(1.6f, 0, 1.3f), MyGameMgr.LAYER_WORLD);
		n.moveStateBase = Actor.MoveState.MOVE_FORWARD;
		n.getCharacterController().Move(new Vector3(0, 0, 0.5f));
		Assert.Equal(Actor.MoveState.MOVE_FORWARD, n.moveStateBase);
		n.getCharacterController().Move(new Vector3(-0.8f, 0, 0));
		Assert.Equal(Actor.MoveState.IDLE, n.moveStateBase);
		noErrors();
	}

	[Fact]
	public void weaponDamageFollowsItsFormula()
	{
		level();
		MyGameMgr g = MyGameMgr.getInstance();
		GameActorNpc a = npc<ActorStateMgr>("A", new Vector3(10, 0, 0), StateId.WAIT), b = npc<ActorStateMgr>("B", new Vector3(-10, 0, 0), StateId.WAIT);
		// Zero variance makes the damage exact for the test weapon.
		ItemDefWeapon w = new ItemDefWeapon { id = "w", name = "W", type = ItemDef.ItemType.WEAPON_MELEE, attId = Attribute.AttributeId.BLADE, power = 10, variance = 0 };
		ActorWeapon aw = new ActorWeapon(a, new ItemInstance(w));
		a.attMgr.getAttribute(Attribute.AttributeId.MELEE_BONUS).modifyBase(20);
		a.attMgr.getAttribute(Attribute.AttributeId.BLADE).modifyBase(3);
		a.attMgr.getAttribute(Attribute.AttributeId.STRENGTH).modifyBase(2);
		b.attMgr.getAttribute(Attribute.AttributeId.DEFEND).modifyBase(4);
		b.attMgr.getAttribute(Attribute.AttributeId.DEFEND_BONUS).modifyBase(50);
		equip(b, "shield_wood");
		// 10 * 1.2 + 3 + 2 * 2 = 19, less defence 4 * 1.5 and armour 5
		Assert.Equal(8, g.calcWeaponDamage(b, aw));
		a.isSneaking = true;
		a.attMgr.getAttribute(Attribute.AttributeId.STEALTH_ATTACK).modifyBase(50);
		// Sneaking with STEALTH_ATTACK 50 raises the hit on B from 8 to 17.
		Assert.Equal(17, g.calcWeaponDamage(b, aw));
		// difficulty is static and set to 1 here; the same hit on the player then deals 57.
		MyGameMgr.difficulty = 1f;
		Assert.Equal(57, g.calcWeaponDamage(GameActorPlayer.instance, aw));
		b.attMgr.getAttribute(Attribute.AttributeId.DEFEND).modifyBase(100);
		// With DEFEND raised by 100 the defence far exceeds the hit, yet the damage is still 1.
		Assert.Equal(1, g.calcWeaponDamage(b, aw));
		noErrors();
	}
}
