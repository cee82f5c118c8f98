// Stand-in for the Unity engine (the host), which is not rebuilt here.
// Host drives the engine from outside: the example host and tests call it; game code never does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		// --- host control ---
		public static Action<string> onLoadLevel;		// builds the named level once the scene is cleared
		public static List<Exception> exceptions = new List<Exception>();	// script exceptions caught and logged, as the engine does
		public static List<MeshDraw> meshDraws = new List<MeshDraw>();	// Graphics.DrawMesh calls of the current frame

		// --- input set by the host ---
		public static Vector3 mousePosition;
		public static List<Touch> touches = new List<Touch>();
		public static string[] joystickNames = new string[0];
		public static void setMouseButton(int button, bool down) { setKey(KeyCode.Mouse0 + button, down); }
		public static void setKey(KeyCode key, bool down) { if (down) Input.keysLive.Add(key); else Input.keysLive.Remove(key); }
		public static void setAxis(string name, float value) { Input.axes[name] = value; }
		public static void setButton(string name, bool down)
		{
			if (!Input.axes.ContainsKey(name)) Input.axes[name] = 0f;
			if (down) Input.buttonsLive.Add(name); else Input.buttonsLive.Remove(name);
		}
		public static void setScreenSize(int w, int h) { Screen.width = w; Screen.height = h; }
		public static void setResolutions(params Resolution[] modes) { Screen.modes = modes; }
		public static void guiEvent(EventType type, Vector2 mousePosition)
		{
			pendingGuiEvent = new Event { type = type, mousePosition = mousePosition };
		}

		// --- engine state ---
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		internal static string pendingLevel;
		internal static AsyncOperation pendingOp;
		static Event pendingGuiEvent;
		static HashSet<long> triggerPairs = new HashSet<long>();
		static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string methodName;
			public float due;
			public int frame;
		}

		// One engine frame.
		public static void frame(float dt = 0.02f)
		{
			// FixedUpdate is never sent in this stub, and triggers are checked only after
			// LateUpdate and OnGUI, unlike Unity, which calls FixedUpdate and sends trigger
			// messages in its fixed physics step before Update.
			Time.advance(dt);
			Input.nextFrame();
			meshDraws.Clear();

			foreach (Component c in live())
			{
				if (!c.started && runs(c))
				{
					c.started = true;
					object r = call(c, "Start");
					if (r is IEnumerator) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
				}
			}
			foreach (Component c in live()) if (c.started && runs(c)) call(c, "Update");

			foreach (Coroutine co in routines.ToArray()) if (!co.done && co.ready) co.step();
			routines.RemoveAll(co => co.done);
			foreach (Invocation inv in invokes.ToArray())
			{
				if (Time.time < inv.due || Time.frameCount <= inv.frame || !invokes.Contains(inv)) continue;
				invokes.Remove(inv);
				if (!inv.owner.destroyed) call(inv.owner, inv.methodName);
			}

			foreach (Component c in live()) if (c.started && runs(c)) call(c, "LateUpdate");

			if (pendingGuiEvent != null)
			{
				gui(pendingGuiEvent);
				pendingGuiEvent = null;
			}
			gui(repaint());

			triggers();
			loadStep();

			foreach (KeyValuePair<Object, float> p in pendingDestroys.ToArray())
			{
				if (p.Value > Time.time) continue;
				pendingDestroys.Remove(p);
				destroyNow(p.Key, false);
			}
		}

		public static void frames(int n, float dt = 0.02f)
		{
			for (int i = 0; i < n; i++) frame(dt);
		}

		// Destroys every object (calling only OnDestroy) and resets time, input, screen and loads.
		public static void reset()
		{
			foreach (GameObject go in objects.ToArray()) if ((object)go.transform.parentValue == null) destroyNow(go, true);
			objects.Clear();
			routines.Clear();
			invokes.Clear();
			pendingDestroys.Clear();
			triggerPairs.Clear();
			pendingLevel = null;
			pendingOp = null;
			pendingGuiEvent = null;
			onLoadLevel = null;
			exceptions.Clear();
			meshDraws.Clear();
			mousePosition = Vector3.zero;
			touches.Clear();
			joystickNames = new string[0];
			Time.reset();
			Input.reset();
			Screen.reset();
			Event.current = null;
			Application.reset();
			Resources.cache.Clear();
			PlayerPrefs.drop();
		}

		// OnApplicationQuit to every script, then PlayerPrefs are saved.
		public static void quit()
		{
			foreach (Component c in live()) call(c, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static void pause(bool paused)
		{
			foreach (Component c in live()) call(c, "OnApplicationPause", paused);
		}

		// --- messages ---

		// Components of active scene objects, as a snapshot.
		static List<Component> live()
		{
			List<Component> l = new List<Component>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.activeInHierarchy) l.AddRange(go.components);
			}
			return l;
		}

		static bool runs(Component c)
		{
			Behaviour b = c as Behaviour;
			return !c.destroyed && c.awoken && ((object)b == null || b.enabled) && c.go.activeInHierarchy;
		}

		// A method of the script by name, non-public ones and those of base classes too.
		internal static MethodInfo findMethod(Type type, string name, int argc)
		{
			string key = type.FullName + ":" + name + ":" + argc;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name == name && m.GetParameters().Length == argc) { found = m; break; }
				}
			}
			methodCache[key] = found;
			return found;
		}

		// Calls a message method if the script has it; exceptions are logged like the engine does.
		internal static object call(Component c, string name, params object[] args)
		{
			MethodInfo m = findMethod(c.GetType(), name, args.Length);
			if (m == null) return null;
			return invoke(m, c, args);
		}

		static object invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args.Length == 0 ? null : args);
			}
			catch (TargetInvocationException ex)
			{
				report(ex.InnerException);
				return null;
			}
		}

		internal static void report(Exception ex)
		{
			exceptions.Add(ex);
			Debug.LogError(ex.ToString());
		}

		// SendMessage: a one-argument method gets the value, a method without parameters is called bare.
		internal static bool send(Component c, string name, object value)
		{
			MethodInfo m = findMethod(c.GetType(), name, 1);
			if (m != null) { invoke(m, c, new object[] { value }); return true; }
			m = findMethod(c.GetType(), name, 0);
			if (m != null) { invoke(m, c, new object[0]); return true; }
			return false;
		}

		// --- life cycle ---

		internal static void awaken(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				call(c, "Awake");
			}
			Behaviour b = c as Behaviour;
			if (!c.destroyed && ((object)b == null || b.enabled) && c.go.activeInHierarchy) call(c, "OnEnable");
		}

		static void subtree(GameObject go, List<GameObject> l)
		{
			l.Add(go);
			foreach (Transform t in go.transform.children) subtree(t.gameObject, l);
		}

		// Applies a change, then sends Awake/OnEnable or OnDisable where activeInHierarchy changed.
		internal static void changeActive(GameObject go, Action change)
		{
			List<GameObject> l = new List<GameObject>();
			subtree(go, l);
			bool[] before = new bool[l.Count];
			for (int i = 0; i < l.Count; i++) before[i] = l[i].activeInHierarchy;
			change();
			for (int i = 0; i < l.Count; i++)
			{
				GameObject o = l[i];
				if (!o.inScene || o.destroyed || o.activeInHierarchy == before[i]) continue;
				if (o.activeInHierarchy)
				{
					foreach (Component c in o.components.ToArray()) awaken(c);
				}
				else
				{
					foreach (Component c in o.components.ToArray())
					{
						Behaviour b = c as Behaviour;
						if (c.awoken && ((object)b == null || b.enabled)) call(c, "OnDisable");
						if (c is MonoBehaviour) stopRoutines((MonoBehaviour)c);
					}
				}
			}
		}

		internal static void stopRoutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in routines) if ((object)co.owner == mb) co.done = true;
		}

		// Destroys at once; quiet skips OnDisable (used by reset).
		internal static void destroyNow(Object obj, bool quiet)
		{
			if ((object)obj == null || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if ((object)go == null)
			{
				Component c = obj as Component;
				// Destroying a Transform here only sets its destroyed flag, with no error, unlike
				// Unity, which refuses with an error that a Transform cannot be destroyed.
				if ((object)c == null || c is Transform) { obj.destroyed = true; return; }
				destroyComponent(c, quiet, c.go.inScene && c.go.activeInHierarchy);
				c.go.components.Remove(c);
				return;
			}
			foreach (Transform t in go.transform.children.ToArray()) destroyNow(t.gameObject, quiet);
			bool act = go.inScene && go.activeInHierarchy;
			foreach (Component c in go.components.ToArray()) destroyComponent(c, quiet, act);
			if ((object)go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
			go.transform.parentValue = null;
			objects.Remove(go);
			go.destroyed = true;
		}

		static void destroyComponent(Component c, bool quiet, bool active)
		{
			if (c.destroyed) return;
			Behaviour b = c as Behaviour;
			if (!quiet && active && c.awoken && ((object)b == null || b.enabled)) call(c, "OnDisable");
			if (c.awoken) call(c, "OnDestroy");
			c.destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				stopRoutines(mb);
				invokes.RemoveAll(i => (object)i.owner == mb);
			}
		}

		// --- Instantiate ---

		internal static Object instantiate(Object original, Vector3? pos, Quaternion rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject src = (object)comp != null ? comp.go : original as GameObject;
			if ((object)src == null) return original.cloneAsset();

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = copyObject(src, null, map);
			foreach (KeyValuePair<object, object> p in map)
			{
				if (p.Key is Component && !(p.Key is Transform)) copyFields(p.Key, p.Value, typeof(Component), map);
			}
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = pos ?? src.transform.position;
			copy.transform.localRotation = pos.HasValue ? rot : src.transform.rotation;

			List<GameObject> l = new List<GameObject>();
			subtree(copy, l);
			foreach (GameObject o in l)
			{
				if (!o.activeInHierarchy) continue;
				foreach (Component c in o.components.ToArray()) awaken(c);
			}
			return (object)comp != null ? (Object)map[comp] : copy;
		}

		static GameObject copyObject(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name, true);
			map[src] = go;
			map[src.transform] = go.transform;
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelfValue = src.activeSelfValue;
			Transform t = go.transform;
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			if ((object)parent != null)
			{
				t.parentValue = parent;
				parent.children.Add(t);
			}
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) copyObject(child.gameObject, t, map);
			return go;
		}

		// Copies the instance fields declared below stopAt; objects of the copied tree are remapped,
		// arrays, lists, sets, dictionaries and [Serializable] script classes are copied, other script
		// classes keep the copy's own initial value (the engine does not serialize them), the rest shared.
		internal static void copyFields(object src, object dst, Type stopAt, Dictionary<object, object> map)
		{
			// Every instance field is copied, private and non-serialized ones too, unlike Unity's
			// Instantiate, which copies only serialized fields and leaves others at their
			// defaults.
			for (Type t = src.GetType(); t != null && t != stopAt; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					object v = f.GetValue(src);
					// a script class the engine does not serialize: the copy keeps its own initial value
					if (isPlain(v) && !v.GetType().IsSerializable) continue;
					f.SetValue(dst, remap(v, map));
				}
			}
		}

		static object remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object m;
			if (map != null && map.TryGetValue(v, out m)) return m;
			Type type = v.GetType();
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				if (a.Rank == 1 && !type.GetElementType().IsValueType)
				{
					for (int i = 0; i < a.Length; i++) a.SetValue(remap(a.GetValue(i), map), i);
				}
				return a;
			}
			Type g = type.IsGenericType ? type.GetGenericTypeDefinition() : null;
			if (g == typeof(List<>) || g == typeof(Dictionary<,>) || g == typeof(HashSet<>) || v is ArrayList || v is Hashtable)
			{
				object c = Activator.CreateInstance(type, v);
				IList l = c as IList;
				if (l != null) for (int i = 0; i < l.Count; i++) l[i] = remap(l[i], map);
				return c;
			}
			// a [Serializable] script class is copied, not shared
			if (isPlain(v) && type.IsSerializable)
			{
				// made by its parameterless constructor, or without one when it has none
				object c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (ctor != null) ctor.Invoke(c, null);
				copyFields(v, c, typeof(object), map);
				return c;
			}
			return v;
		}

		static bool isPlain(object v)
		{
			return v != null && v.GetType().IsClass && !(v is Object) && !(v is string) && !(v is Delegate) && !(v is IEnumerable);
		}

		// --- triggers ---

		// Colliders whose bounds overlap, with at least one trigger, get OnTriggerEnter / OnTriggerExit.
		static void triggers()
		{
			// Only bounds overlap is tested, so no Rigidbody is needed and OnTriggerStay is never
			// sent. In Unity, a trigger message needs a Rigidbody on one of the two colliders, and
			// OnTriggerStay is sent each physics step while they overlap.
			List<Collider> cols = new List<Collider>();
			foreach (Component c in live())
			{
				Collider col = c as Collider;
				if ((object)col != null && col.enabled && !col.destroyed) cols.Add(col);
			}
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < cols.Count; i++)
			{
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if ((object)a.go == (object)b.go || !(a.isTrigger || b.isTrigger) || !a.bounds.Intersects(b.bounds)) continue;
					long key = pairKey(a, b);
					now.Add(key);
					if (!triggerPairs.Contains(key)) triggerMessage("OnTriggerEnter", a, b);
				}
			}
			foreach (long key in triggerPairs)
			{
				if (now.Contains(key)) continue;
				Collider a = null, b = null;
				foreach (Collider c in cols)
				{
					if (c.id == (int)(key >> 32)) a = c;
					if (c.id == (int)(key & 0xffffffff)) b = c;
				}
				if ((object)a != null && (object)b != null) triggerMessage("OnTriggerExit", a, b);
			}
			triggerPairs = now;
		}

		static long pairKey(Collider a, Collider b) { return ((long)a.id << 32) | (uint)b.id; }

		static void triggerMessage(string msg, Collider a, Collider b)
		{
			foreach (Component c in a.go.components.ToArray()) if (c is MonoBehaviour) call(c, msg, b);
			foreach (Component c in b.go.components.ToArray()) if (c is MonoBehaviour) call(c, msg, a);
		}

		// --- GUI and level loading ---

		static void gui(Event e)
		{
			// Each event reaches OnGUI once, with no Layout event before it, unlike Unity, which
			// sends a Layout event ahead of each event.
			Event.current = e;
			foreach (Component c in live())
			{
				if (c is MonoBehaviour && runs(c)) call(c, "OnGUI");
			}
			Event.current = repaint();
		}

		// GUI coordinates put y at the top of the screen.
		static Event repaint()
		{
			return new Event { type = EventType.Repaint, mousePosition = new Vector2(mousePosition.x, Screen.height - mousePosition.y) };
		}

		// LoadLevel happens at the end of the frame; LoadLevelAsync first raises progress to 0.9.
		static void loadStep()
		{
			if (pendingLevel == null) return;
			AsyncOperation op = pendingOp;
			if (op != null && op.progress < 0.9f)
			{
				op.progress = Mathf.Min(0.9f, op.progress + 0.3f);
				return;
			}
			string level = pendingLevel;
			pendingLevel = null;
			pendingOp = null;
			foreach (GameObject go in objects.ToArray())
			{
				if ((object)go.transform.parentValue == null && !go.keep) destroyNow(go, false);
			}
			Application.loadedLevelName = level;
			if (onLoadLevel != null) onLoadLevel(level);
			if (op != null)
			{
				op.progress = 1f;
				op.isDone = true;
			}
		}
	}
}
