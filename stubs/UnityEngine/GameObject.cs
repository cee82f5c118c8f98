// Stand-in for the Unity engine (the host), which is not rebuilt here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool keep;		// DontDestroyOnLoad
		internal bool inScene;	// false for a prefab template kept out of the scene
		Transform myTransform;

		/// <summary>
		/// Any string is accepted; Unity's tag setter throws for a tag not defined in the project,
		/// and its layer setter rejects values outside 0..31.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] types) : this(name)
		{
			foreach (Type t in types) AddComponent(t);
		}

		internal GameObject(string name, bool scene)
		{
			this.name = name;
			inScene = scene;
			myTransform = new Transform();
			myTransform.gameObject = this;
			components.Add(myTransform);
			if (scene) Host.objects.Add(this);
		}

		public Transform transform { get { return myTransform; } }

		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get { return activeSelfValue && ((object)myTransform.parentValue == null || myTransform.parentValue.gameObject.activeInHierarchy); }
		}

		[Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (value == activeSelfValue) return;
			Host.changeActive(this, delegate { activeSelfValue = value; });
		}

		[Obsolete] public void SetActiveRecursively(bool state)
		{
			Host.changeActive(this, delegate { setRecursive(this, state); });
		}

		static void setRecursive(GameObject go, bool state)
		{
			go.activeSelfValue = state;
			foreach (Transform t in go.transform.children) setRecursive(t.gameObject, state);
		}

		public static GameObject Find(string name)
		{
			int slash = name.IndexOf('/');
			foreach (GameObject go in Host.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (slash < 0)
				{
					if (go.name == name) return go;
				}
				else if (go.transform.parent == null && go.name == name.Substring(0, slash))
				{
					Transform t = go.transform.Find(name.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			}
			return null;
		}

		// Awake, then OnEnable, run at once when the object is active in the scene.
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			serializedDefaults(c);
			c.gameObject = this;
			components.Add(c);
			if (inScene && activeInHierarchy) Host.awaken(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		// As a scene's saved data does: null public arrays, lists and [Serializable] classes of a script exist, empty.
		static void serializedDefaults(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			foreach (System.Reflection.FieldInfo f in c.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
			{
				Type t = f.FieldType;
				if (f.GetValue(c) != null || typeof(Object).IsAssignableFrom(t) || t == typeof(string)) continue;
				if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) f.SetValue(c, Activator.CreateInstance(t));
				else if (t.IsClass && t.IsSerializable && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component[] GetComponents(Type type) { return listOf(type, false, false).ToArray(); }
		public T[] GetComponents<T>() { return arrayOf<T>(listOf(typeof(T), false, false)); }

		public Component GetComponentInChildren(Type type)
		{
			List<Component> l = listOf(type, true, false);
			return l.Count > 0 ? l[0] : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type) { return listOf(type, true, false).ToArray(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return listOf(type, true, includeInactive).ToArray(); }
		public T[] GetComponentsInChildren<T>() { return arrayOf<T>(listOf(typeof(T), true, false)); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return arrayOf<T>(listOf(typeof(T), true, includeInactive)); }

		List<Component> listOf(Type type, bool children, bool includeInactive)
		{
			List<Component> l = new List<Component>();
			collect(this, type, children, includeInactive, l);
			return l;
		}

		static void collect(GameObject go, Type type, bool children, bool includeInactive, List<Component> l)
		{
			if (children && !includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components) if (type.IsInstanceOfType(c)) l.Add(c);
			if (!children) return;
			foreach (Transform t in go.transform.children) collect(t.gameObject, type, true, includeInactive, l);
		}

		static T[] arrayOf<T>(List<Component> l)
		{
			T[] a = new T[l.Count];
			for (int i = 0; i < a.Length; i++) a[i] = (T)(object)l[i];
			return a;
		}

		// Calls the named method on every script of an active object, non-public ones too.
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (Host.send(c, methodName, value)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		// legacy shortcuts
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
