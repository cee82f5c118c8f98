using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
	// the NPC prefab placed in the level
	static GameActorNpc bandit(Vector3 pos)
	{
		return ((GameObject)Object.Instantiate(Resources.Load("npcs/Bandit"), pos, Quaternion.identity)).GetComponent<GameActorNpc>();
	}

	// an armed bandit 6 ahead spots the player, closes in and strikes: blocked while block is held
	[Fact]
	public void prefabNpcClosesInAndHitsThePlayerUnlessHeBlocks()
	{
		GameActorPlayer p = ActorTests.level();
		MyGameMgr.getInstance().clipBlock = AudioClip.Create("Block", 100, 1, 44100, false, false);
		SimplePushButton block = ActorTests.button<BtnBlock>(0.5f, true);
		Random.seed = 3;
		GameActorNpc n = bandit(new Vector3(0, 0, 6));
		ActorTests.equip(n, "sword_iron");
		Host.frame();
		ActorTests.press(block);
		int f = 0;
		while ((p.audio == null || !p.audio.isPlaying) && f++ < 1000) Host.frame();
		Assert.Same(p, n.GetComponent<ActorStateMgr>().targetEnemy);
		Assert.Equal(100f, p.health);
		ActorTests.release();
		while (p.health == 100f && f++ < 2000) Host.frame();
		Assert.True(f < 2000);
		noErrors();
	}

	// two bandits from the prefab keep their own attack timers: both strike within the same second
	[Fact]
	public void twoPrefabBanditsStrikeOnTheirOwnTimers()
	{
		GameActorPlayer p = ActorTests.level();
		Random.seed = 1;
		ActorTests.equip(bandit(new Vector3(-1, 0, 6)), "sword_iron");
		ActorTests.equip(bandit(new Vector3(1, 0, 6)), "sword_iron");
		int f = 0;
		while (p.health == 100f && f++ < 1000) Host.frame();
		Host.frames(49);
		Assert.InRange(p.health, 76f, 84f);	// two strikes of 10 ± 20%
		noErrors();
	}

	// a friendly bandit of level 5 with 30 health, in reach: the spell (12 ± 25%) and the sword
	// (10 ± 20%) kill it; kill XP 50 * 2 (4 levels above) makes level 2 with a point to spend
	[Fact]
	public void attackButtonAndSpellKillAnNpcForXpAndAPointToSpend()
	{
		GameActorPlayer p = ActorTests.level();
		AnimatedButton attack = Scene.element<AnimatedButton>("BtnAttack", new Vector2(0.9f, 0.8f), Vector2.one);
		attack.gameObject.AddComponent<BtnAttack>();
		Scene.on(attack.gameObject);
		SimplePushButton magic = ActorTests.button<BtnMagic>(0.5f, true), tab = ActorTests.button<BtnStats>(0.1f, tag: "GuiMenuTabs");
		SimpleQuad increase = ActorTests.quad("GuiIncreaseAtts", false);
		GameActorNpc n = bandit(new Vector3(0, 0, 1.5f));
		n.gameObject.layer = MyGameMgr.LAYER_FRIENDLY;
		n.level = 5;
		n.health = 30;
		ActorTests.equip(p, "staff_fire");
		Host.frame();
		ActorTests.press(magic);
		ActorTests.release();
		Assert.InRange(n.health, 15f, 21f);
		ActorTests.equip(p, "sword_iron");
		float life = n.health;
		p.health = 0;	// dead: the click strikes nothing
		Host.frames(50);
		Scene.click(attack.r.getCenter());
		Assert.Equal(life, n.health);
		p.health = 100;
		int strikes = 0;
		while (!n.isDead() && strikes++ < 5)
		{
			Host.frames(50);
			Scene.click(attack.r.getCenter());
		}
		Assert.InRange(strikes, 2, 3);
		Assert.Null(n.GetComponent<ActorStateMgr>().targetEnemy);
		Assert.Equal(2, p.level);
		Assert.Equal(0f, p.xp);
		Scene.click(tab.r.getCenter());
		Assert.True(increase.isEnabled);
		Assert.Equal(1, p.attMgr.attributePointsToSpend);
		noErrors();
	}
}
