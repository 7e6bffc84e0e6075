// Stand-in for the Unity 5 player loop. Not Unity API: the host (example/, tests/) registers level builders,
// builds prefabs, loads levels and plays frames here; scripts see only Unity's own calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Pending { public MonoBehaviour owner; public string method; public float due; public int frame; }

		public static float FrameTime = 0.02f;
		// Names of the textures GUI.DrawTexture drew in the last frame, and the script errors logged.
		public static List<string> Drawn = new List<string>();
		public static List<string> Errors = new List<string>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static List<Pending> invokes = new List<Pending>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static Dictionary<string, List<Object>> resources = new Dictionary<string, List<Object>>();
		static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static string pendingLevel;
		static AsyncOperation pendingOperation;
		static bool building;
		static float fixedTime;

		public static void RegisterLevel(string name, Action build) { levels[name] = build; }

		public static void AddResource(string path, Object asset)
		{
			if (!resources.ContainsKey(path)) resources[path] = new List<Object>();
			resources[path].Add(asset);
		}

		// Objects made inside come alive (Awake, OnEnable) when it returns, as the objects of a loaded scene do.
		public static void Build(Action build)
		{
			int first = objects.Count;
			bool was = building;
			building = true;
			try { build(); }
			finally { building = was; }
			if (!building) foreach (GameObject go in objects.Skip(first).ToList()) Sync(go);
		}

		// A prefab never runs and survives level loads; Instantiate makes live copies of it.
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.prefab = true;
			return go;
		}

		// Finds an object of the loaded level by name or by a path Parent/Child, inactive ones too.
		public static GameObject Find(string path)
		{
			string[] parts = path.Split('/');
			IEnumerable<GameObject> live = objects.Where(g => !g.destroyed && !g.InPrefab);
			GameObject go = live.Where(g => g.name == parts[0]).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
			if (go == null || parts.Length == 1) return go;
			Transform t = go.transform.Find(string.Join("/", parts.Skip(1)));
			return t == null ? null : t.gameObject;
		}

		// The live objects of the loaded level with that name.
		public static GameObject[] FindAll(string name)
		{
			return objects.Where(g => g.name == name && g.activeInHierarchy && !g.InPrefab).ToArray();
		}

		public static void LoadLevel(string name)
		{
			pendingLevel = name;
			DoLoad();
		}

		internal static AsyncOperation RequestLevel(string name)
		{
			pendingLevel = name;
			return pendingOperation = new AsyncOperation();
		}

		public static void SetDataPath(string dir)
		{
			System.IO.Directory.CreateDirectory(dir);
			Application.persistentDataPath = dir;
			PlayerPrefs.Load();
		}

		public static void SetTouches(params Vector2[] positions)
		{
			Input.touches = positions.Select(p => new Touch { position = p }).ToArray();
		}

		// Ends the game: every object is destroyed, time starts again at 0.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) Kill(go);
			objects.Clear(); toDestroy.Clear(); invokes.Clear(); coroutines.Clear(); resources.Clear(); levels.Clear();
			pendingLevel = null; pendingOperation = null; Errors.Clear(); Drawn.Clear();
			Time.time = 0; Time.frameCount = 0; Time.timeScale = 1; fixedTime = 0;
			Application.loadedLevelName = "";
			Input.touches = new Touch[0];
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void Frame()
		{
			Time.frameCount++;
			// deltaTime is always FrameTime times timeScale, a fixed step, whereas Unity measures
			// the real length of each frame.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;

			foreach (Behaviour b in Live<Behaviour>())
			{
				if (b.started || !b.awoken) continue;
				b.started = true;
				Message(b, "Start", null);
			}
			fixedTime += Time.deltaTime;
			while (Time.timeScale > 0 && fixedTime >= Time.fixedDeltaTime)
			{
				fixedTime -= Time.fixedDeltaTime;
				foreach (Behaviour b in Live<Behaviour>()) if (b.started) Message(b, "FixedUpdate", null);
				// Rigidbodies move only by their velocity here, with no gravity, drag or
				// collisions acting on them, unlike Unity's physics.
				foreach (Rigidbody r in Live<Rigidbody>()) r.transform.position += r.velocity * Time.fixedDeltaTime;
			}
			foreach (Behaviour b in Live<Behaviour>()) if (b.started) Message(b, "Update", null);
			foreach (Pending p in invokes.Where(p => p.due <= Time.time && p.frame < Time.frameCount).OrderBy(p => p.due).ToList())
			{
				invokes.Remove(p);
				if (p.owner != null) Message(p.owner, p.method, null);
			}
			Resume(false);
			foreach (Behaviour b in Live<Behaviour>()) if (b.started) Message(b, "LateUpdate", null);
			Drawn.Clear();
			foreach (Behaviour b in Live<Behaviour>()) if (b.started) Message(b, "OnGUI", null);
			Resume(true);
			foreach (Object o in toDestroy.ToList()) Kill(o);
			toDestroy.Clear();
			// A level asked for through RequestLevel during the frame is built whole here, at the
			// end of that same frame, and its operation is marked done at once; Unity's async load
			// goes on in the background over later frames.
			if (pendingLevel != null) DoLoad();
		}

		static IEnumerable<T> Live<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in objects.ToList())
				if (go.activeInHierarchy && !go.InPrefab)
					foreach (Component c in go.components.ToList())
						if (c is T && !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled)) list.Add((T)c);
			return list;
		}

		static void DoLoad()
		{
			string name = pendingLevel;
			AsyncOperation op = pendingOperation;
			pendingLevel = null; pendingOperation = null;
			foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keep && !g.prefab).ToList()) Kill(go);
			Application.loadedLevelName = name;
			Action build;
			if (levels.TryGetValue(name, out build)) Build(build);
			else Log("Level '" + name + "' is not registered");
			if (op != null) op.isDone = true;
		}

		// Brings the object's hierarchy in line with its state: Awake and OnEnable when it comes alive,
		// OnDisable (and its coroutines stopped) when it goes inactive.
		internal static void Sync(GameObject go)
		{
			if (building || go.destroyed || go.InPrefab) return;
			bool live = go.activeInHierarchy;
			foreach (Component c in go.components.ToList())
			{
				if (c.destroyed) continue;
				Behaviour b = c as Behaviour;
				if (live)
				{
					if (!c.awoken) { c.awoken = true; Message(c, "Awake", null); }
					if (b != null && b.enabled && !b.enabledCalled && !go.destroyed) { b.enabledCalled = true; Message(b, "OnEnable", null); }
				}
				else if (c.awoken)
				{
					if (b != null && b.enabledCalled) { b.enabledCalled = false; Message(b, "OnDisable", null); }
					if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b);
				}
				if (live && b != null && !b.enabled && b.enabledCalled) { b.enabledCalled = false; Message(b, "OnDisable", null); }
			}
			foreach (Transform child in go.transform.children.ToList()) Sync(child.gameObject);
		}

		static void Kill(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = (Component)o;
				KillComponent(c);
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToList()) Kill(child.gameObject);
			foreach (Component c in go.components.ToList()) KillComponent(c);
			go.destroyed = true;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			objects.Remove(go);
		}

		static void KillComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.enabledCalled) { b.enabledCalled = false; Message(b, "OnDisable", null); }
			if (c.awoken) Message(c, "OnDestroy", null);
			c.destroyed = true;
			invokes.RemoveAll(p => p.owner == c);
			if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
		}

		internal static Object Clone(Object original, Action<Transform> place)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool was = building;
			building = true;
			GameObject copy;
			try
			{
				copy = CloneObject(source, map);
				foreach (KeyValuePair<Object, Object> pair in map.ToList())
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			finally { building = was; }
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			copy.transform.localRotation = source.transform.rotation;
			if (place != null) place(copy.transform);
			Sync(copy);
			return original is Component ? map[original] : copy;
		}

		static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.active = source.active;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.Attach(copy);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
				CloneObject(child.gameObject, map).transform.SetParent(copy.transform, false);
			return copy;
		}

		// Copies what Unity serializes (public and [SerializeField] fields; all fields of engine types),
		// pointing references inside the copied hierarchy at the copy.
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false) && t.Assembly != typeof(Engine).Assembly) continue;
					// Values that are not engine objects are shared by reference between the
					// original and the copy, including lists and arrays of plain values and
					// serializable classes. Unity's Instantiate gives the copy its own serialized
					// copies of them.
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : value; }
			if (value is Array && typeof(Object).IsAssignableFrom(value.GetType().GetElementType()))
			{
				Array a = (Array)((Array)value).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (value is IList && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
			{
				IList l = (IList)Activator.CreateInstance(value.GetType());
				foreach (object e in (IList)value) l.Add(Remap(e, map));
				return l;
			}
			return value;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == owner).ToList()) { c.done = true; coroutines.Remove(c); }
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToList())
				if (!c.done && Ready(c, endOfFrame)) Step(c);
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			if (c.wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (c.wait is AsyncOperation) return ((AsyncOperation)c.wait).isDone;
			if (c.wait is WWW) return ((WWW)c.wait).isDone;
			if (c.wait is Coroutine) return ((Coroutine)c.wait).done;
			return Time.frameCount > c.waitFrame && Time.time >= c.waitUntil;
		}

		static void Step(Coroutine c)
		{
			while (true)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Log(e); more = false; c.stack.Clear(); }
				if (!more)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); return; }
					continue;
				}
				if (c.done) return;
				if (top.Current is IEnumerator) { c.stack.Push((IEnumerator)top.Current); continue; }
				c.wait = top.Current;
				c.waitFrame = Time.frameCount;
				c.waitUntil = c.wait is WaitForSeconds ? Time.time + ((WaitForSeconds)c.wait).seconds : 0;
				return;
			}
		}

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// Calls a script's message by name, private and inherited ones too, as Unity does.
		internal static bool Message(Component target, string name, object arg)
		{
			string key = target.GetType().FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m == null) return false;
			try
			{
				object r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg });
				if (r is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)r);
			}
			catch (TargetInvocationException e) { Log(e.InnerException); }
			return true;
		}

		internal static void Log(object error)
		{
			Errors.Add(error.ToString());
			Console.WriteLine("[error] " + error);
		}
	}
}
