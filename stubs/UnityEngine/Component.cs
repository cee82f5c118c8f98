// Stand-in for the Unity engine (the host), which is not rebuilt here.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;
		internal bool started;

		// A destroyed component's members throw, as in the engine (a null test guards them).
		GameObject live { get { if (destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it."); return go; } }

		public GameObject gameObject { get { return live; } internal set { go = value; } }
		public Transform transform { get { return live.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public Component GetComponent(Type type) { return live.GetComponent(type); }
		public T GetComponent<T>() { return live.GetComponent<T>(); }
		public T[] GetComponents<T>() { return live.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return live.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return live.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return live.GetComponentsInChildren<T>(includeInactive); }

		// legacy shortcuts
		public Renderer renderer { get { return live.renderer; } }
		public Rigidbody rigidbody { get { return live.rigidbody; } }
		public Camera camera { get { return live.camera; } }
		public AudioSource audio { get { return live.audio; } }
		public GUITexture guiTexture { get { return live.guiTexture; } }
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;

		// OnEnable / OnDisable follow changes while the object is active in the scene.
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (value == enabledValue) return;
				enabledValue = value;
				if (awoken && !destroyed && go.inScene && go.activeInHierarchy) Host.call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}
}
