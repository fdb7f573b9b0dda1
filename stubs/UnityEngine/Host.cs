// Stand-in for the Unity engine's player loop, written for this project: scenes built by builders
// the host registers, Awake/Start/Update/LateUpdate, coroutines, trigger overlaps, destroys.
// Host is not a Unity API; it is the part the host program (example, tests) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction {}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done;
		internal object wait;
		internal int waitFrame;
		internal float waitTime;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction {}
	public sealed class WaitForEndOfFrame : YieldInstruction {}
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress jumps from 0 to 1 when the queued load runs at the end of a frame, unlike
		/// Unity, which reports values in between while a scene loads.
		/// </summary>
		public float progress { get { return isDone ? 1 : 0; } }
	}

	public static class Host
	{
		static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<Object> _toDestroy = new List<Object>();
		static readonly List<KeyValuePair<AsyncOperation, string>> _loads = new List<KeyValuePair<AsyncOperation, string>>();
		static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		static HashSet<long> _contacts = new HashSet<long>();
		static readonly Dictionary<int, Collider> _collidersById = new Dictionary<int, Collider>();
		static int _suspend;

		/// <summary>Exceptions thrown by scripts; Unity logs them and goes on, so does the loop.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static bool QuitRequested;
		public static string LoadedLevelName = "";

		public static IList<GameObject> Objects { get { return _objects.AsReadOnly(); } }

		public static void RegisterScene(string name, Action build) { _scenes[name] = build; }

		/// <summary>Clears every object, coroutine, load, time and input state (for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in _objects)
			{
				go._destroyed = true;
				foreach (Component c in go._components) c._destroyed = true;
			}
			_objects.Clear(); _coroutines.Clear(); _toDestroy.Clear(); _loads.Clear(); _contacts.Clear();
			_collidersById.Clear(); _scenes.Clear(); Exceptions.Clear();
			_suspend = 0; QuitRequested = false; LoadedLevelName = "";
			Time.Reset(); Input.Reset();
		}

		/// <summary>Loads a scene at once, as the player does for the first scene.</summary>
		public static void LoadScene(string name) { load(name, false); }

		/// <summary>Marks an object and its children as a prefab: never woken, updated or hit.</summary>
		public static GameObject AsPrefab(GameObject go)
		{
			go._prefab = true;
			_objects.Remove(go);
			foreach (Transform child in go.transform._children) AsPrefab(child.gameObject);
			return go;
		}

		/// <summary>Runs frames of dt seconds until the given time has passed.</summary>
		public static void Run(float seconds, float dt = 1f / 60f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += dt) Step(dt);
		}

		/// <summary>One frame: Start, triggers, fixed waits, Update, coroutines, LateUpdate, end of frame, destroys, loads.</summary>
		public static void Step(float dt = 1f / 60f)
		{
			// Each frame sends only Start, Update and LateUpdate, so FixedUpdate and OnGUI methods
			// are never called here, unlike Unity, which calls them on every fixed step and GUI
			// event.
			Time.Advance(dt);
			int frame = Time.frameCount;
			foreach (MonoBehaviour mb in behaviours(true))
				if (!mb._started && mb._awoken) { mb._started = true; Send(mb, "Start"); }
			physicsStep();
			// Fixed-update waits resume exactly once per frame, after the trigger pass, whereas
			// Unity may run zero or several fixed steps in one frame depending on the fixed
			// timestep.
			resume(c => c.wait is WaitForFixedUpdate && c.waitFrame < frame);
			foreach (MonoBehaviour mb in behaviours(true))
				if (mb._started) Send(mb, "Update");
			resume(c => c.waitFrame < frame && (c.wait == null || c.wait is Coroutine co && co.done
				|| c.wait is AsyncOperation op && op.isDone || c.wait is WaitForSeconds && Time.time >= c.waitTime
				|| !(c.wait is YieldInstruction)));
			foreach (MonoBehaviour mb in behaviours(true))
				if (mb._started) Send(mb, "LateUpdate");
			resume(c => c.wait is WaitForEndOfFrame);
			while (_toDestroy.Count > 0)
			{
				Object o = _toDestroy[0];
				_toDestroy.RemoveAt(0);
				destroyNow(o);
			}
			var loads = _loads.ToArray();
			_loads.Clear();
			foreach (var l in loads)
			{
				load(l.Value.TrimStart('+'), l.Value.StartsWith("+"));
				l.Key.isDone = true;
			}
			Input.EndFrame();
		}

		/// <summary>Sends a message to every behaviour on active objects, enabled or not (focus, pause).</summary>
		public static void SendToAll(string message, object arg)
		{
			foreach (MonoBehaviour mb in behaviours(false)) Send(mb, message, arg);
		}

		internal static AsyncOperation QueueLoad(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			_loads.Add(new KeyValuePair<AsyncOperation, string>(op, (additive ? "+" : "") + name));
			return op;
		}

		static void load(string name, bool additive)
		{
			Action build;
			if (!_scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
			{
				foreach (GameObject go in _objects.ToArray())
					if (go && go.transform._parent == null && !go._keep) destroyNow(go);
				LoadedLevelName = name;
				Time.timeSinceLevelLoad = 0;
			}
			Console.WriteLine("[Scene] " + (additive ? "LoadLevelAdditive " : "LoadLevel ") + name);
			int first = _objects.Count;
			_suspend++;
			try { build(); }
			finally { _suspend--; }
			foreach (GameObject go in _objects.GetRange(first, _objects.Count - first).ToArray())
				if (go._active && !go._prefab) wake(go);
		}

		internal static void Register(GameObject go) { _objects.Add(go); }

		internal static void Added(Component c)
		{
			if (c is Collider col) _collidersById[col._id] = col;
			if (_suspend == 0 && c is MonoBehaviour mb && c.gameObject._active && !c.gameObject._prefab)
			{
				mb._awoken = true;
				Send(mb, "Awake");
			}
		}

		static void wake(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
				if (c is MonoBehaviour mb && !mb._awoken && !mb._destroyed && go._active)
				{
					mb._awoken = true;
					Send(mb, "Awake");
				}
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go._active == value) return;
			// Turning an object on or off sends no OnEnable or OnDisable, and turning it on only
			// sends Awake to behaviours not yet awoken, unlike Unity, which also sends OnEnable
			// and OnDisable.
			go._active = value;
			if (!value)
			{
				foreach (Coroutine c in _coroutines.ToArray())
					if (c.owner.gameObject == go) stop(c);
				// Its contacts are dropped without exit, so turning it on again enters anew.
				foreach (Component c in go._components)
					if (c is Collider col) _contacts.RemoveWhere(k => (int)(k >> 32) == col._id || (int)k == col._id);
			}
			if (value && _suspend == 0 && !go._prefab) wake(go);
		}

		static IEnumerable<MonoBehaviour> behaviours(bool enabledOnly)
		{
			foreach (GameObject go in _objects.ToArray())
			{
				if (!go._active || go._destroyed) continue;
				foreach (Component c in go._components.ToArray())
					if (c is MonoBehaviour mb && !mb._destroyed && go._active && (!enabledOnly || mb.enabled))
						yield return mb;
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (_methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
			return _methods[key] = m;
		}

		/// <summary>Calls a message method by name if the behaviour has one; exceptions are logged.</summary>
		public static void Send(MonoBehaviour mb, string message, object arg = null)
		{
			MethodInfo m = FindMethod(mb.GetType(), message);
			if (m == null) return;
			try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { report(e.InnerException); }
		}

		static void report(Exception e)
		{
			Exceptions.Add(e);
			Console.WriteLine("[Exception] " + e);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, method = method };
			if (!owner.gameObject._active)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			_coroutines.Add(co);
			advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string method)
		{
			foreach (Coroutine c in _coroutines.ToArray())
				if (c.owner == owner && (method == null || c.method == method)) stop(c);
		}

		static void stop(Coroutine c)
		{
			c.done = true;
			_coroutines.Remove(c);
		}

		static void advance(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { report(e); more = false; }
			if (co.done) return;
			if (!more)
			{
				stop(co);
				foreach (Coroutine c in _coroutines.ToArray())
					if (c.wait == co && !c.done) advance(c);
				return;
			}
			object y = co.routine.Current;
			if (y is IEnumerator nested) y = StartCoroutine(co.owner, nested, null);
			co.wait = y;
			co.waitFrame = Time.frameCount;
			if (y is WaitForSeconds w) co.waitTime = Time.time + w.seconds;
			if (y is Coroutine child && child.done) advance(co);
		}

		static void resume(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine c in _coroutines.ToArray())
				if (!c.done && ready(c)) advance(c);
		}

		internal static void Destroy(Object obj)
		{
			if (obj && !_toDestroy.Contains(obj)) _toDestroy.Add(obj);
		}

		static void destroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform._children.ToArray()) destroyNow(child.gameObject);
				foreach (Component c in go._components.ToArray()) destroyNow(c);
				go._destroyed = true;
				_objects.RemoveAll(o => ReferenceEquals(o, go));
				if (go.transform._parent != null) go.transform._parent._children.RemoveAll(t => ReferenceEquals(t, go.transform));
				return;
			}
			Component comp = (Component)obj;
			if (comp is MonoBehaviour mb)
			{
				StopCoroutines(mb, null);
				// Only OnDestroy is sent here, while Unity first sends OnDisable to an enabled
				// behaviour on an active object.
				if (mb._awoken) Send(mb, "OnDestroy");
			}
			if (comp is Collider col) _collidersById.Remove(col._id);
			comp._destroyed = true;
			// By reference: destroyed objects compare equal to each other, so Remove could take another.
			if (!(comp is Transform)) comp.gameObject._components.RemoveAll(c => ReferenceEquals(c, comp));
		}

		internal static Object Instantiate(Object original)
		{
			GameObject src = original is Component oc ? oc.gameObject : (GameObject)original;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			_suspend++;
			try
			{
				copy = cloneTree(src, null, map);
				foreach (var pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component sc && !(sc is Transform)) copyFields(sc, (Component)pair.Value, map);
			}
			finally { _suspend--; }
			copy.name = src.name + "(Clone)";
			wakeTree(copy);
			return (Object)map[original];
		}

		static void wakeTree(GameObject go)
		{
			if (go._active) wake(go);
			foreach (Transform child in go.transform._children.ToArray()) wakeTree(child.gameObject);
		}

		static GameObject cloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer, _active = src._active };
			map[src] = go;
			map[src.transform] = go.transform;
			Transform t = go.transform;
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			if (parent != null) { t._parent = parent; parent._children.Add(t); }
			foreach (Component c in src._components)
				if (!(c is Transform) && !c._destroyed) map[c] = go.AddComponent(c.GetType());
			foreach (Transform child in src.transform._children) cloneTree(child.gameObject, t, map);
			return go;
		}

		static void copyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Namespace == "UnityEngine";
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(dst, cloneValue(f.GetValue(src), map, engine));
				}
			}
		}

		static readonly MethodInfo _memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static object cloneValue(object v, Dictionary<object, object> map, bool engine)
		{
			if (v == null || v is string || v.GetType().IsValueType && !engine) return v;
			object mapped;
			if (v is Object o) return map.TryGetValue(o, out mapped) ? mapped : o;
			if (v.GetType().IsValueType) return v;
			if (v is Array arr)
			{
				Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(cloneValue(arr.GetValue(i), map, engine), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) copy.Add(cloneValue(item, map, engine));
				return copy;
			}
			if (v.GetType().IsDefined(typeof(SerializableAttribute), false) || engine)
			{
				if (map.TryGetValue(v, out mapped)) return mapped;
				object copy = _memberwiseClone.Invoke(v, null);
				map[v] = copy;
				foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(copy, cloneValue(f.GetValue(v), map, engine));
				return copy;
			}
			return v;
		}

		static void physicsStep()
		{
			List<Collider> cols = new List<Collider>();
			foreach (GameObject go in _objects.ToArray())
				if (go._active && !go._destroyed)
					foreach (Component c in go._components)
						if (c is Collider col && col.enabled && !col._destroyed) cols.Add(col);
			Bounds[] b = new Bounds[cols.Count];
			for (int i = 0; i < b.Length; i++) b[i] = cols[i].bounds;
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < b.Length; i++)
				for (int j = i + 1; j < b.Length; j++)
				{
					// Any two enabled colliders on different objects whose bounds overlap exchange
					// trigger messages, with no rigidbody, isTrigger or layer check, unlike Unity,
					// which needs a trigger collider and a rigidbody in the pair.
					if (cols[i].gameObject == cols[j].gameObject || !b[i].Intersects(b[j])) continue;
					Collider a = cols[i], c = cols[j];
					if (a._id > c._id) { Collider t = a; a = c; c = t; }
					long key = ((long)a._id << 32) | (uint)c._id;
					now.Add(key);
					string msg = _contacts.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter";
					trigger(a, c, msg);
					trigger(c, a, msg);
				}
			HashSet<long> old = _contacts;
			_contacts = now;
			foreach (long key in old)
			{
				if (now.Contains(key)) continue;
				Collider a, c;
				if (!_collidersById.TryGetValue((int)(key >> 32), out a) || !_collidersById.TryGetValue((int)key, out c)) continue;
				if (!live(a) || !live(c)) continue;
				trigger(a, c, "OnTriggerExit");
				trigger(c, a, "OnTriggerExit");
			}
		}

		static bool live(Collider c) { return c && c.enabled && c.gameObject._active; }

		static void trigger(Collider self, Collider other, string msg)
		{
			if (!live(self) || !live(other)) return;
			foreach (Component comp in self.gameObject._components.ToArray())
				if (comp is MonoBehaviour mb && !mb._destroyed) Send(mb, msg, other);
		}

		internal static IEnumerable<Collider> LiveColliders()
		{
			foreach (GameObject go in _objects)
				if (go._active && !go._destroyed)
					foreach (Component c in go._components)
						if (c is Collider col && col.enabled && !col._destroyed) yield return col;
		}
	}
}
