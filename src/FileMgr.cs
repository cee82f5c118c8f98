/*
 * Static helpers that find, order, trim, read and write save files for numbered slots, plus
 * loaders for Resources data. Slot directories come from getDirName and are reached through
 * JCloudDocument, while each slot's temp directory under persistentDataPath uses plain File and
 * Directory calls. The two name-mapping methods move a file name between the two directories.
 * Files are ordered by name in a SortedList, and the name that sorts last counts as the newest.
 * Reads load a whole file into a FileReadStream; writes buffer into getSaveGameStream's
 * MemoryStream and are stored by saveMemoryStream or saveMemoryStreamToTemp.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public partial class FileMgr
{	
	public static string DIR_TEMP_BASE;	
	public static int NUM_SLOTS;	
	
	/// <summary>
	/// No separator is added here, so DIR_TEMP_BASE must begin with one; for example "/temp" and
	/// slot 2 give persistentDataPath + "/temp2".
	/// </summary>
	public static string getTempDirName(int slotIndex)
	{
		return Application.persistentDataPath + DIR_TEMP_BASE + slotIndex;
	}
		
	public static string getNewestSaveGameFilename(int slotIndex)
	{
		return getNewestSaveGameFilename(slotIndex, true);
	}
	
	// includeFullPath defaults to true
	public static string getNewestSaveGameFilename(int slotIndex, bool includeFullPath)
	{
		// A null listing and an empty listing both mean no save exists and yield null.
		string[] files = JCloudDocument.DirectoryGetFiles(getDirName(slotIndex));
		if (files == null)
		{
			return null;
		}
		if (files.Length == 0)
		{
			return null;
		}
		
		// sort so newest Version
		SortedList<string, string> sortedList = new SortedList<string, string>();
		for (int i=0; i<files.Length; i++)
		{
			if (includeFullPath == true)
			{
				sortedList.Add(files[i], getDirName(slotIndex) + "/" + files[i]);
			}
			else
			{
				sortedList.Add(files[i], files[i]);
			}
		}
		
		// The value under the last key is the newest; with names a, b, c this returns c, or the
		// slot directory + "/c" when full paths are asked for.
		return sortedList.Values[sortedList.Count-1];
	}
	
	// returns files sorted newest to oldest
	public static string[] getSaveGameFilenameAll(int slotIndex)
	{
		string[] files = JCloudDocument.DirectoryGetFiles(getDirName(slotIndex));
		if (files == null || files.Length == 0)
		{
			return null;
		}
		SortedList<string, string> sortedList = new SortedList<string, string>();
		for (int i=0; i<files.Length; i++)
		{			
			sortedList.Add(files[i], getDirName(slotIndex) + "/" + files[i]);
		}
		
		// load and sort slot files newest to oldest
		string[] sA = new string[sortedList.Count];	
		for (int i=0; i<sortedList.Count; i++)
		{
			// Reverses the ascending order: index 0 takes the last value, so a, b, c become c, b,
			// a.
			sA[i] = sortedList.Values[sortedList.Count-i-1];
		}
		
		return sA;
	}
		
	public static bool hasGameFiles(int slotIndex)
	{
		string[] files = JCloudDocument.DirectoryGetFiles(getDirName(slotIndex));
		if (files != null && files.Length > 0)
		{
			return true;
		}
		return false;
	}
	
	protected static string[] getTempFileNames(int slotIndex)
	{
		return Directory.GetFiles(getTempDirName(slotIndex));
	}
	
	protected static string getSlotFileNameFromTempFileName(int slotIndex, string sTempName)
	{
		// Keeps only the part after the last slash or backslash; with neither present
		// LastIndexOfAny gives -1, so the whole string is kept.
		string s = sTempName.Substring(sTempName.LastIndexOfAny(new char[] {'/', '\\'}) + 1);
		s = getDirName(slotIndex) + "/" + s;
		Debug.Log("*****getSlotFileNameFromTempFileName: " + sTempName + " : " + s);
		return s;		
	}
			
	public static string getTempFileNameFromSlotFileName(int slotIndex, string sSlotFileName)
	{
		string s = sSlotFileName.Substring(sSlotFileName.LastIndexOfAny(new char[] {'/', '\\'}) + 1);
		s = getTempDirName(slotIndex) + "/" + s;
		Debug.Log("*****getTempFileNameFromSlotFileName: " + sSlotFileName + " : " + s);
		return s;
	}
	
	public static void trimDirectoryFiles(int slotIndex, int maxFiles)
	{
		// A missing directory has nothing to trim.
		string[] files = JCloudDocument.DirectoryGetFiles(getDirName(slotIndex));
		if (files == null)
		{
			return;
		}
		SortedList<string, string> sortedList = new SortedList<string, string>();
		for (int i=0; i<files.Length; i++)
		{
			Debug.Log("slot dir file: " + files[i]);			
			sortedList.Add(files[i], getDirName(slotIndex) + "/" + files[i]);
		}
		if (sortedList.Count <= maxFiles)
		{
			return;
		}
		
		// Deletes the lowest-sorting, oldest files; 7 files with maxFiles 5 removes the first 2
		// and leaves the 5 newest.
		int numFilesToRemove = sortedList.Count - maxFiles;
		for (int i=0; i<numFilesToRemove; i++)
		{
			Debug.Log("Delete save: " + sortedList.Values[i]);
			JCloudDocument.FileDelete(sortedList.Values[i]);
		}
	}
	
	public static void trimTempDirectoryFiles(int slotIndex, int maxFiles)
	{
		// Directory.GetFiles returns full paths and throws if the temp directory does not exist,
		// so it must already be there.
		string[] files = getTempFileNames(slotIndex);
		SortedList<string, string> sortedList = new SortedList<string, string>();
		for (int i=0; i<files.Length; i++)
		{
			Debug.Log("temp file: " + files[i]);	
			sortedList.Add(files[i], files[i]);
		}
		if (sortedList.Count <= maxFiles)
		{
			return;
		}
		
		int numFilesToRemove = sortedList.Count - maxFiles;
		for (int i=0; i<numFilesToRemove; i++)
		{
			Debug.Log("Delete temp save: " + files[i]);
			File.Delete(sortedList.Values[i]);
		}
	}
	
	public static FileReadStream getFileReadStream(string filename)
	{
		Debug.Log("getFileReadStream: " + filename);
		byte[] ba = JCloudDocument.FileReadAllBytes(filename);
		if (ba == null)
		{
			return null;
		}
		
		// Files shorter than 20 bytes get the same null result as a failed read.
		if (ba.Length < 20)
		{
			return null;
		}
		
		MemoryStream ms = new MemoryStream(ba);
		BinaryReader br = new BinaryReader(ms);
		return new FileReadStream(br);
	}
	
	public static FileReadStream getTempFileReadStream(string filename)
	{
		Debug.Log("getFileReadStream: " + filename);
		// Reads a full temp-directory path straight from disk instead of through JCloudDocument;
		// the same length check follows.
		byte[] ba = File.ReadAllBytes(filename);
		if (ba == null)
		{
			return null;
		}
		
		if (ba.Length < 20)
		{
			return null;
		}
		
		MemoryStream ms = new MemoryStream(ba);
		BinaryReader br = new BinaryReader(ms);
		return new FileReadStream(br);
	}
	
	public static FileWriteStream getSaveGameStream()
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(ms);
		// The MemoryStream is handed over with the writer so its buffered bytes can later be given
		// to saveMemoryStream or saveMemoryStreamToTemp.
		return new FileWriteStream(bw, ms);
	}

	public static void saveMemoryStreamToTemp(System.IO.MemoryStream ms, string filename)
	{
		// ToArray copies the stream's whole contents regardless of its current Position.
		System.IO.File.WriteAllBytes(filename, ms.ToArray());
	}

	public static void saveMemoryStream(System.IO.MemoryStream ms, string filename)
	{		
		JCloudDocument.FileWriteAllBytes(filename, ms.ToArray());
	}
	
	public FileReadStream getCoreDataStream()
	{
		// If the asset is missing, the as-cast leaves myTextAsset null and reading bytes throws.
		TextAsset myTextAsset = Resources.Load("Data/coreData") as TextAsset;
		MemoryStream ms = new MemoryStream(myTextAsset.bytes);
		BinaryReader br = new BinaryReader(ms);
		return new FileReadStream(br);
	}
	
	public static string getResourceDataString(string name)
	{
		TextAsset myTextAsset = Resources.Load("Data/" + name) as TextAsset;		
		return myTextAsset.text;
	}
	
	public static byte[] getResourceDataBytes(string name)
	{
		TextAsset myTextAsset = Resources.Load("Data/" + name) as TextAsset;		
		return myTextAsset.bytes;
	}
}
