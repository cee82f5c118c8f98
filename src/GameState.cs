using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Writes the save game: the persistent DataTables of GameDataMgr.dataMgr as
/// int count, then per table its id (string) and its Hashtable (property table),
/// in a new file of the slot folder. File names sort oldest to newest.
/// loadGame reads such a file back into the tables and starts the game again at the start level, which goes on
/// to the saved level, whose start hands the records to the game (onGameLoad).
/// </summary>
public class GameState
{
	public static int MAX_SAVES_PER_SLOT = 3;
	
	protected static long lastSaveTicks = 0;
	
	// set by loadGame, taken by the start of the level it loads
	public static bool loadPending = false;
	
	public static void saveGame(int slotIndex)
	{
		// the game writes its records into the DataTables first
		if (GameMgr.instance != null) {
			GameMgr.instance.onGameSave();
			GameActorPlayer.instance.onGameSave();
		}
		
		List<string> tableIds = new List<string>();
		foreach (KeyValuePair<string, DataTable> pair in GameDataMgr.dataMgr.htDataTable) {
			if (pair.Value.persistent) {
				tableIds.Add(pair.Key);
			}
		}
		
		FileWriteStream fs = FileMgr.getSaveGameStream();
		fs.writeInt(tableIds.Count);
		foreach (string id in tableIds) {
			fs.writeString(id);
			fs.writePropertyTable(GameDataMgr.dataMgr.getDataTable(id).getHashtable());
		}
		
		FileMgr.saveMemoryStream(fs.ms, FileMgr.getDirName(slotIndex) + "/" + getNewSaveFileName());
		fs.close();
		
		FileMgr.trimDirectoryFiles(slotIndex, MAX_SAVES_PER_SLOT);
	}
	
	public static void loadGame(string filename)
	{
		FileReadStream fs = FileMgr.getFileReadStream(filename);
		GameDataMgr.dataMgr.clearAllData();
		for (int n = fs.readInt(); n > 0; n--) {
			string id = fs.readString();
			GameDataMgr.dataMgr.htDataTable[id] = new DataTable(fs.readPropertyTable(), true);
		}
		fs.close();
		
		loadPending = true;
		// the game starts again at the start scene, which goes on to the saved one (GameMgr.startLevel):
		// what was kept through the loads goes (switched off at once, so the start scene finds its own objects)
		foreach (GameObject o in GameObject.FindObjectsOfType(typeof(GameObject))) {
			if (o.transform.parent == null) {
				o.SetActive(false);
				GameObject.Destroy(o);
			}
		}
		// a Load from the paused menu: the game starts again unpaused
		Time.timeScale = 1;
		GameMgr.isPaused = false;
		Application.LoadLevel(MyGameMgr.getStartGameSceneName());
	}
	
	// "save_" + zero-padded ticks, never repeating within a run
	protected static string getNewSaveFileName()
	{
		long ticks = Math.Max(DateTime.UtcNow.Ticks, lastSaveTicks + 1);
		lastSaveTicks = ticks;
		return "save_" + ticks.ToString("D19") + ".sav";
	}
}
