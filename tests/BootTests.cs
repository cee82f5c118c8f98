/*
 * Drives the boot sequence through the test host and checks the start level, the chosen quality,
 * the save folders and an option toggle that persists.
 */
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void logoInitPicksQualityAndRequestsStartLevelOnFifthFrame()
	{
		PlayerPrefs.SetInt(GuiLauncher.CONFIG_QUALITY, 0);
		string requested = null;
		int frame = 0;
		Host.onLoadLevel = delegate(string level) { requested = level; };
		Scene.boot();
		// Frames are stepped until a level is requested. The cap of 10 makes a missing request
		// fail instead of hang, and the count must come out at exactly 5.
		while (requested == null && frame < 10) { Host.frame(); frame++; }
		Assert.Equal("StartGame_desktop", requested);
		Assert.Equal(5, frame);
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Assert.True(System.IO.Directory.Exists(FileMgr.getDirName(FileMgr.NUM_SLOTS - 1)));
		noErrors();
	}

	[Fact]
	public void exampleToggleClickFlipsAutoRunAndKeepsIt()
	{
		Program.start();
		Assert.Equal("StartGame_desktop", Application.loadedLevelName);
		Scene.click(Program.toggle.r.getCenter());
		Assert.Equal(0, PlayerPrefs.GetInt(MyGameMgr.OPTION_AUTO_RUN, 1));
		Assert.Equal("Auto Run: Off", Program.toggle.textLabel.text);
		Host.quit();
		Host.reset();
		Assert.Equal(0, PlayerPrefs.GetInt(MyGameMgr.OPTION_AUTO_RUN, 1));
		noErrors();
	}
}
