// Stand-in for the Unity engine (the host), which is not rebuilt here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	// Serves files from <basePath>/<path>.<ext>: .txt/.bytes → TextAsset, .prefab → prefab template
	// (one component type name a line), .mat → Material (first line: shader name). Missing → null.
	public static class Resources
	{
		public static string basePath = Path.Combine(AppContext.BaseDirectory, "Resources");
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object o;
			if (!cache.TryGetValue(path, out o))
			{
				o = read(path);
				if (o != null) cache[path] = o;
			}
			return o;
		}

		// Every scene object of the type (inactive ones and those kept through loads too) and its components.
		public static Object[] FindObjectsOfTypeAll(Type type) { return Object.find(type, false); }

		static Object read(string path)
		{
			string f = Path.Combine(basePath, path);
			string name = Path.GetFileName(path);
			foreach (string ext in new string[] { ".txt", ".bytes" })
			{
				if (File.Exists(f + ext))
				{
					TextAsset t = new TextAsset(File.ReadAllBytes(f + ext));
					t.name = name;
					return t;
				}
			}
			if (File.Exists(f + ".prefab"))
			{
				// A template is kept out of the scene until it is instantiated.
				GameObject go = new GameObject(name, false);
				foreach (string line in File.ReadAllLines(f + ".prefab"))
				{
					string typeName = line.Trim();
					if (typeName.Length == 0) continue;
					Type t = findType(typeName);
					if (t == null) Debug.LogWarning("Resources.Load " + path + ": unknown component " + typeName);
					else go.AddComponent(t);
				}
				return go;
			}
			if (File.Exists(f + ".mat"))
			{
				string shaderName = "Diffuse";
				foreach (string line in File.ReadAllLines(f + ".mat")) if (line.Trim().Length > 0) { shaderName = line.Trim(); break; }
				Material m = new Material(Shader.Find(shaderName));
				m.name = name;
				return m;
			}
			return null;
		}

		static Type findType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		byte[] data;

		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] data) { this.data = data; }

		public byte[] bytes { get { return data; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
		public override string ToString() { return text; }
	}
}
