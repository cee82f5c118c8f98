using UnityEngine;
using System.IO;
using System.Collections.Generic;

// The save folders (one per slot, and a temp folder per slot, under Application.persistentDataPath) and the rows
// of the bundled data files.
public partial class FileMgr
{
	static FileMgr()
	{
		DIR_TEMP_BASE = "/temp_slot";
		NUM_SLOTS = 3;
	}
	
	public static void initDirectories()
	{
		for (int i = 0; i < NUM_SLOTS; i++) {
			Directory.CreateDirectory(getDirName(i));
			Directory.CreateDirectory(getTempDirName(i));
		}
	}
	
	public static string getDirName(int slotIndex)
	{
		return Application.persistentDataPath + "/slot" + slotIndex;
	}
	
	// the tab-separated rows of Resources/Data/<name> with at least minCols columns; '#' starts a comment line
	public static List<string[]> getResourceDataRows(string name, int minCols)
	{
		List<string[]> rows = new List<string[]>();
		foreach (string line in getResourceDataString(name).Split('\n')) {
			string[] cols = line.TrimEnd('\r').Split('\t');
			if (cols.Length >= minCols && !cols[0].StartsWith("#")) {
				rows.Add(cols);
			}
		}
		return rows;
	}
}
