// Stand-in for the cloud-document plug-in (outside code, not rebuilt): plain local files.
// Relative paths are taken under Application.persistentDataPath; absolute paths as they are.
using System.IO;
using UnityEngine;

public static class JCloudDocument
{
	static string fullPath(string path) { return Path.Combine(Application.persistentDataPath, path); }

	// Bare file names, or null when the folder is missing.
	public static string[] DirectoryGetFiles(string dir)
	{
		string d = fullPath(dir);
		if (!Directory.Exists(d)) return null;
		string[] files = Directory.GetFiles(d);
		for (int i = 0; i < files.Length; i++) files[i] = Path.GetFileName(files[i]);
		return files;
	}

	public static bool FileDelete(string path)
	{
		string f = fullPath(path);
		if (!File.Exists(f)) return false;
		File.Delete(f);
		return true;
	}

	// null when the file is missing.
	public static byte[] FileReadAllBytes(string path)
	{
		string f = fullPath(path);
		return File.Exists(f) ? File.ReadAllBytes(f) : null;
	}

	public static bool FileWriteAllBytes(string path, byte[] data)
	{
		string f = fullPath(path);
		string dir = Path.GetDirectoryName(f);
		if (dir.Length > 0) Directory.CreateDirectory(dir);
		File.WriteAllBytes(f, data);
		return true;
	}
}
