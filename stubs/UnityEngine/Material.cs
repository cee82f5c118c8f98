// Stand-in for the Unity engine (the host), which is not rebuilt here.
using System.Collections.Generic;

namespace UnityEngine
{
	// Property values kept in dictionaries; nothing is drawn.
	public class Material : Object
	{
		public Shader shader;
		public int renderQueue = 2000;
		internal Object owner; // the Renderer that made this instance copy
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Material(Shader shader) { this.shader = shader; name = ""; }
		public Material(Material source) { CopyPropertiesFromMaterial(source); shader = source.shader; renderQueue = source.renderQueue; name = source.name; }

		public void CopyPropertiesFromMaterial(Material m)
		{
			colors = new Dictionary<string, Color>(m.colors);
			floats = new Dictionary<string, float>(m.floats);
			vectors = new Dictionary<string, Vector4>(m.vectors);
			textures = new Dictionary<string, Texture>(m.textures);
			offsets = new Dictionary<string, Vector2>(m.offsets);
			scales = new Dictionary<string, Vector2>(m.scales);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public bool HasProperty(string name)
		{
			// The result never depends on the shader. _Color and _MainTex always count, and so
			// does any name given to SetColor, SetFloat, SetVector or SetTexture. In Unity, the
			// answer depends on the properties the shader declares.
			return name == "_Color" || name == "_MainTex" || colors.ContainsKey(name) || floats.ContainsKey(name)
				|| vectors.ContainsKey(name) || textures.ContainsKey(name);
		}

		static T get<T>(Dictionary<string, T> d, string key, T def) { T v; return d.TryGetValue(key, out v) ? v : def; }

		public void SetColor(string name, Color c) { colors[name] = c; }
		public Color GetColor(string name) { return get(colors, name, name == "_Color" ? Color.white : new Color(0, 0, 0, 0)); }
		public void SetFloat(string name, float f) { floats[name] = f; }
		public float GetFloat(string name) { return get(floats, name, 0f); }
		public void SetVector(string name, Vector4 v) { vectors[name] = v; }
		public void SetTexture(string name, Texture t) { textures[name] = t; }
		public Texture GetTexture(string name) { return get(textures, name, null); }
		public void SetTextureOffset(string name, Vector2 v) { offsets[name] = v; }
		public Vector2 GetTextureOffset(string name) { return get(offsets, name, Vector2.zero); }
		public void SetTextureScale(string name, Vector2 v) { scales[name] = v; }
		public Vector2 GetTextureScale(string name) { return get(scales, name, Vector2.one); }
	}
}
