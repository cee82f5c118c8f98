// Stand-in for the Unity engine (the host), which is not rebuilt here.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static Dictionary<string, Shader> cache = new Dictionary<string, Shader>();

		public int maximumLOD = -1;

		// Any name gives the one cached shader of that name.
		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader s;
			if (!cache.TryGetValue(name, out s) || s == null) {
				s = new Shader();
				s.name = name;
				cache[name] = s;
			}
			return s;
		}
	}
}
