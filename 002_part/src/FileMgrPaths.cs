using UnityEngine;
using System.IO;

// The save folders: one per slot, and a temp folder per slot, under Application.persistentDataPath.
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
}
