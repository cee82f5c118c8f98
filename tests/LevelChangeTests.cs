using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelChangeTests : GameTest
{
	// A click on a place label of the HUD's local map travels: the fade, travel's save, the loader, the place's
	// level with the player at its target and the HUD back; travel's save then loads into one game.
	[Fact]
	public void aClickOnAMapPlaceTravelsThroughTheLoaderToItsTargetWithTheHudAndItsSaveLoadsIntoOneGame()
	{
		List<string> loads = new List<string>();
		Host.onLoadLevel = delegate(string l)
		{
			loads.Add(l);
			Program.buildLevel(l);
			if (l == "aven_city_scaled") Scene.on(Scene.make("LinkCityMarket")).transform.position = new Vector3(3, 0, 4);
		};
		Scene.boot();
		Host.frames(8);
		GameActorPlayer player = GameActorPlayer.instance;
		GuiMapLocalOverlay map = GuiMapLocalOverlay.instance;
		player.isSneaking = true;
		Scene.click(GameObject.Find("BtnMap").GetComponent<SimplePushButton>().r.getCenter());
		Host.frames(10);
		Scene.click(map.mapContainer.listChildren.Find(e => e.elemData2 == "city_market").r.getCenter());
		Host.frames(20);
		Assert.Single(loads);	// the fade out takes its second
		Host.frames(60);
		Assert.Equal(new List<string> { "StartGame_desktop", "GameLoader", "aven_city_scaled" }, loads);
		Assert.Equal(new Vector3(3, 0, 4), player.transform.position);
		Assert.False(player.isSneaking);
		Assert.Null(GameConfig.getLinkTarget());
		Assert.Equal(MyGameMgr.GlobalState.PLAY, MyGameMgr.globalState);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(map.mapContainer.isEnabled);
		Assert.False(GameObject.Find("BackgroundFade").GetComponent<SimpleQuad>().isEnabled);	// not left dark
		Scene.click(Program.savedGames.r.getCenter());	// travel's save names the start level
		Scene.click(GuiFrameworkTests.rowRect(Program.savedGameList, 0).getCenter());
		Scene.click(Program.load.r.getCenter());
		Host.frames(20);
		Assert.Equal(MyGameMgr.getStartGameSceneName(), Application.loadedLevelName);
		SaveLoadTests.oneGame();
		Assert.True(MyGameMgr.gameIconMgr != null);	// the new game's own, not the old one's
		noErrors();
	}
}
