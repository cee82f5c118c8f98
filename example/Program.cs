// The example host: it does the engine's part (builds the levels the game asks for, runs the frames, feeds the
// input) and starts the game at its boot object. Settings are kept in the folder given as the first argument.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static SimplePushButton toggle;
	public static SimpleSlider slider;
	public static SimplePushButton save, savedGames, load;
	public static SimpleGUIContainer savedGameList;

	public static void buildLevel(string level)
	{
		if (level == MyGameMgr.getStartGameSceneName())
		{
			Scene.gui();
			Scene.game();
			Scene.options(out toggle, out slider);
			Scene.hud(out save, out savedGames, out savedGameList, out load);
		}
		if (level == "GameLoader") Scene.on(Scene.make("GameLoader")).AddComponent<GameLoader>();
	}

	// Boots the game and runs frames until the start level is up; returns the frames it took.
	public static int start()
	{
		Host.onLoadLevel = buildLevel;
		Scene.boot();
		int frames = 0;
		while (Application.loadedLevelName != MyGameMgr.getStartGameSceneName() && frames < 100)
		{
			Host.frame();
			frames++;
		}
		Host.frames(2);
		return frames;
	}

	public static void Main(string[] args)
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "rpg-example");
		if (args.Length > 0) Application.persistentDataPath = args[0];
		Console.WriteLine("Settings kept in " + Application.persistentDataPath);
		start();
		Console.WriteLine("Loaded level: " + Application.loadedLevelName);
		Console.WriteLine("At start: AutoRun = " + PlayerPrefs.GetInt(MyGameMgr.OPTION_AUTO_RUN, 1) + ", MusicVolume = " + PlayerPrefs.GetFloat(MyGameMgr.OPTION_MUSIC_VOLUME, 0.4f).ToString("0.00"));

		Scene.click(toggle.r.getCenter());
		RectLL r = slider.r;
		Scene.drag(r.getCenter(), new Vector2(r.left + r.getWidth() * 0.8f, r.getCenter().y));

		Console.WriteLine("Toggle label: " + toggle.textLabel.text);
		Console.WriteLine("After the click and the drag: AutoRun = " + PlayerPrefs.GetInt(MyGameMgr.OPTION_AUTO_RUN, 1) + ", MusicVolume = " + PlayerPrefs.GetFloat(MyGameMgr.OPTION_MUSIC_VOLUME, 0.4f).ToString("0.00"));
		Host.quit();
	}
}
