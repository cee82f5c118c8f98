// Stand-in for the Unity engine (the host), which is not rebuilt here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	// Kept in persistentDataPath/playerprefs.txt, one "type key value" line each (key and value escaped);
	// read on first use, written by Save and when the host quits.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string loadedFrom;

		static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, object> data
		{
			get
			{
				string f = file;
				// Unlike Unity, whose stored values do not follow persistentDataPath, a changed
				// path makes the next access reload from that path's file and drops values not yet
				// saved.
				if (prefs != null && loadedFrom == f) return prefs;
				prefs = new Dictionary<string, object>();
				loadedFrom = f;
				if (!File.Exists(f)) return prefs;
				foreach (string line in File.ReadAllLines(f))
				{
					string[] p = line.Split(' ');
					if (p.Length != 3) continue;
					string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
					if (p[0] == "i") prefs[key] = int.Parse(v, CultureInfo.InvariantCulture);
					else if (p[0] == "f") prefs[key] = float.Parse(v, CultureInfo.InvariantCulture);
					else prefs[key] = v;
				}
				return prefs;
			}
		}

		/// <summary>
		/// drop makes the next access reread the file and lose unsaved values; Unity's PlayerPrefs
		/// has no such member.
		/// </summary>
		internal static void drop() { prefs = null; }

		public static bool HasKey(string key) { return data.ContainsKey(key); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return data.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return data.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return data.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }

		public static void SetInt(string key, int value) { data[key] = value; }
		public static void SetFloat(string key, float value) { data[key] = value; }
		public static void SetString(string key, string value) { data[key] = value; }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in data)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				lines.Add(type + " " + Uri.EscapeDataString(kv.Key) + " " + Uri.EscapeDataString(v));
			}
			File.WriteAllLines(file, lines);
		}
	}
}
