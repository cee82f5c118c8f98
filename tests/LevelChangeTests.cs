using UnityEngine;
using Xunit;

public class LevelChangeTests : GameTest
{
	[Fact]
	public void travelFromTheStartGoesThroughTheLoaderIntoTheLocationsLevelAtItsTarget()
	{
		Program.start();
		Scene.on(Scene.make("FadeMgr")).AddComponent<GuiFadeMgr>();
		Host.onLoadLevel = delegate(string l)
		{
			Program.buildLevel(l);
			if (l == "aven_city_scaled") Scene.on(Scene.make("LinkCityGate")).transform.position = new Vector3(3, 0, 4);
		};
		MyGameMgr.getInstance().travelToLocation(LocationDefMgr.getLocationDef("city_gate"), 0.5f);
		Host.frames(40);
		Assert.Equal("aven_city_scaled", Application.loadedLevelName);
		Assert.Equal(new Vector3(3, 0, 4), GameActorPlayer.instance.transform.position);
		Assert.Equal(MyGameMgr.GlobalState.PLAY, MyGameMgr.globalState);
		Assert.Equal(1f, Time.timeScale);
		noErrors();
	}
}
