// The host's part (what Unity and the phone do): starts the game at its first scene and plays it from typed
// commands, one a line. See README.md for the commands.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Midelio;
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;

public static class Host
{
	public static GameServer Server;

	// Starts from the saved data in dataDir (made if missing), at the given level.
	public static void Start(string dataDir, string level = "Splash")
	{
		// Created on the first Start and kept for the whole process, so a restart at another level
		// reuses the same server; Main stops it once input runs out.
		if (Server == null) { Server = new GameServer(); Server.Start(); }
		// The order matters. The engine is reset and given its data path before anything loads.
		// The tilt axes are zeroed so a tilt from an earlier run does not carry over. Scenes are
		// registered with the server's URL before the level is loaded.
		Engine.Reset();
		Engine.SetDataPath(dataDir);
		CrossPlatformInputManager.SetAxis("Horizontal", 0);
		CrossPlatformInputManager.SetAxis("Vertical", 0);
		Scenes.Register(Server.Url);
		Engine.LoadLevel(level);
	}

	public static void Main(string[] args)
	{
		// The data folder is the value after --data when one follows it, else GAME_DATA, else
		// save. It is then made absolute against the current directory.
		string dir = Environment.GetEnvironmentVariable("GAME_DATA") ?? "save";
		int i = Array.IndexOf(args, "--data");
		if (i >= 0 && i + 1 < args.Length) dir = args[i + 1];
		Start(Path.GetFullPath(dir));
		string line;
		while ((line = Console.ReadLine()) != null) Do(line);
		Server.Stop();
	}

	/// <summary>
	/// Uses the invariant culture, so 0.5 parses the same under any locale. Bad text throws, and Do
	/// reports it.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static GameObject Obj(string name)
	{
		GameObject go = Engine.Find(name);
		if (go == null) Console.WriteLine("no object named " + name);
		return go;
	}

	/// <summary>
	/// Key names match case-insensitively, so tap shoot gives SHOOT. An unknown name throws, and Do
	/// reports it.
	/// </summary>
	static TouchInput Key(string key) { return new TouchInput { Key = (BFKInputKey)Enum.Parse(typeof(BFKInputKey), key, true) }; }

	public static void Do(string line)
	{
		string[] a = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// Skips blank lines and lines whose first word starts with #, without echoing them.
		if (a.Length == 0 || a[0].StartsWith("#")) return;
		Console.WriteLine("> " + line.Trim());
		// Only commands that name an object look it up. A missing object is reported once here,
		// and the switch then does nothing for it.
		GameObject go = a.Length > 1 && new[] { "click", "call", "hit", "crash", "show" }.Contains(a[0]) ? Obj(a[1]) : null;
		// NGUI's clicks and the physics reach active objects only.
		if (go != null && (a[0] == "hit" || a[0] == "crash" || a[0] == "click") && !go.activeInHierarchy) { Console.WriteLine(a[1] + " is not active"); return; }
		// The second object is looked up only for hit and crash, and only once the first is found.
		// When it is missing or not named, the command does nothing more.
		GameObject other = (a[0] == "hit" || a[0] == "crash") && go != null && a.Length > 2 ? Obj(a[2]) : null;
		if (other != null && !other.activeInHierarchy) { Console.WriteLine(a[2] + " is not active"); return; }
		try
		{
			switch (a[0])
			{
				case "wait": Engine.Run(F(a[1])); break;
				case "click": if (go != null) go.SendMessage("OnClick"); break;
				case "call": if (go != null) Call(go, a[2], a.Length > 3 ? a[3] : null); break;
				case "press": BFEventsTouchInput.Press(Key(a[1])); break;
				case "release": BFEventsTouchInput.Release(Key(a[1])); break;
				case "tap": BFEventsTouchInput.Click(Key(a[1])); break;
				case "tilt": CrossPlatformInputManager.SetAxis("Horizontal", F(a[1])); CrossPlatformInputManager.SetAxis("Vertical", F(a[2])); break;
				case "touch": Engine.SetTouches(new Vector2(F(a[1]), F(a[2]))); break;
				case "untouch": Engine.SetTouches(); break;
				case "hit": if (other != null) go.SendMessage("OnTriggerEnter", other.GetComponent<Collider>()); break;
				case "crash": if (other != null) go.SendMessage("OnCollisionEnter", new Collision(other)); break;
				case "answer": MobileNativeDialog.Answer((MNDialogResult)Enum.Parse(typeof(MNDialogResult), a[1], true)); break;
				case "show": if (go != null) Show(go); break;
				case "prefs": foreach (var kv in PlayerPrefs.All) Console.WriteLine("  " + kv.Key + " = " + Format(kv.Value)); break;
				default: Console.WriteLine("unknown command " + a[0]); break;
			}
		}
		catch (Exception e)
		{
			// Methods invoked by reflection in Call wrap what they throw in
			// TargetInvocationException, so the inner exception is shown to give the method's own
			// message.
			Console.WriteLine("[error] " + (e is TargetInvocationException ? e.InnerException : e).Message);
		}
	}

	// What a button wired in the scene calls: a method of the object or of one of its components.
	static void Call(GameObject go, string method, string arg)
	{
		// Searches the object itself first, then its components in GetComponents order. Only the
		// first target with a match is invoked.
		foreach (object target in new object[] { go }.Concat(go.GetComponents<Component>()))
		{
			// Matches on name and parameter count alone: zero without an argument, one with it.
			// Non-public methods are included, so private handlers can be called too.
			MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
			if (m == null) continue;
			// The text goes through Convert.ChangeType, so call Shop Buy 3 passes the int 3 to
			// Buy(int). A parameter type it cannot convert to throws.
			object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
			m.Invoke(target, args);
			return;
		}
		Console.WriteLine(go.name + " has no method " + method);
	}

	// The object's active state and its components' public fields and properties, as the UI binds them.
	static void Show(GameObject go)
	{
		Console.WriteLine("  " + go.name + " active=" + go.activeInHierarchy + (Engine.Drawn.Count > 0 ? " drawn=" + string.Join(",", Engine.Drawn) : ""));
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c is Transform) { Console.WriteLine("  Transform position=" + c.transform.position); continue; }
			Type t = c.GetType();
			// Takes public instance fields and properties. A member declared in Engine's assembly
			// is kept only when the component's own type declares it.
			var members = t.GetMembers(BindingFlags.Instance | BindingFlags.Public)
				.Where(m => (m is FieldInfo || m is PropertyInfo) && (m.DeclaringType.Assembly != typeof(Engine).Assembly || m.DeclaringType == t));
			// Skips indexers and write-only properties, which cannot be read without arguments.
			var values = members.Where(m => !(m is PropertyInfo) || ((PropertyInfo)m).GetIndexParameters().Length == 0 && ((PropertyInfo)m).CanRead)
				.Select(m => m.Name + "=" + Read(c, m));
			Console.WriteLine("  " + t.Name + ": " + string.Join(", ", values));
		}
	}

	static string Read(object target, MemberInfo m)
	{
		// A getter that throws shows ? and does not abort the rest of the line.
		try { return Format(m is FieldInfo ? ((FieldInfo)m).GetValue(target) : ((PropertyInfo)m).GetValue(target)); }
		catch (Exception) { return "?"; }
	}

	static string Format(object v)
	{
		// A destroyed Unity object is not a C# null but compares equal to null through Unity's
		// operator, hence the cast.
		if (v == null || v is UnityEngine.Object && (UnityEngine.Object)v == null) return "null";
		if (v is UnityEngine.Object) return ((UnityEngine.Object)v).name;
		// Prints up to three decimals, so 1.23456 gives 1.235 and 2.5 gives 2.5.
		if (v is float) return ((float)v).ToString("0.###", CultureInfo.InvariantCulture);
		if (v is string) return "\"" + v + "\"";
		// Formats each element the same way, so a list holding the floats 1 and 2.5 prints [1,
		// 2.5].
		if (v is IEnumerable) return "[" + string.Join(", ", ((IEnumerable)v).Cast<object>().Select(Format)) + "]";
		return Convert.ToString(v, CultureInfo.InvariantCulture);
	}
}
