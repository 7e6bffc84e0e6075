// Stand-in for Unity 5's services to scripts: PlayerPrefs (kept in a file under persistentDataPath), Application,
// Debug, Resources, Input touches, GUI, Screen, and WWW/WWWForm (real HTTP requests).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Load()
		{
			values.Clear();
			if (!System.IO.File.Exists(File)) return;
			foreach (string line in System.IO.File.ReadAllLines(File))
			{
				string[] p = line.Split('\t');
				if (p.Length < 3) continue;
				string v = string.Join("\t", p.Skip(2));
				values[p[0]] = p[1] == "i" ? (object)int.Parse(v) : p[1] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
			}
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllLines(File, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t"
				+ Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
		}

		static T Get<T>(string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		/// <summary>
		/// Writes the file on every set, unlike Unity, which keeps changes in memory until Save is
		/// called or the application quits.
		/// </summary>
		static void Set(string key, object value) { values[key] = value; Save(); }

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		// Host side: every key and value, sorted by key.
		public static IEnumerable<KeyValuePair<string, object>> All { get { return values.OrderBy(kv => kv.Key, StringComparer.Ordinal); } }
	}

	public static class Application
	{
		public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "game-data");
		public static string loadedLevelName { get; internal set; } = "";
		public static int targetFrameRate = -1;

		// The level loads at the end of the frame.
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLevel(name); }
		/// <summary>
		/// Only prints the address, where Unity hands it to the device to open.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[device] opens " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Resources
	{
		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<Object> list;
			return Engine.resources.TryGetValue(path, out list) ? list.OfType<T>().ToArray() : new T[0];
		}
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		public static Touch[] touches { get; internal set; } = new Touch[0];
	}

	public static class GUI
	{
		// Nothing is rendered; the host sees what was drawn in Engine.Drawn.
		public static void DrawTexture(Rect position, Texture image)
		{
			Engine.Drawn.Add(image == null ? "" : image.name);
		}
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> request;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			request = form == null ? client.GetStringAsync(url)
				: client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ContinueWith(t =>
				{
					t.Result.EnsureSuccessStatusCode();
					return t.Result.Content.ReadAsStringAsync().Result;
				});
		}

		// The request takes no game time: the frame that checks it waits for the answer.
		public bool isDone { get { try { request.Wait(TimeSpan.FromSeconds(10)); } catch (AggregateException) { } return request.IsCompleted; } }
		public string text { get { return isDone && request.Status == TaskStatus.RanToCompletion ? request.Result : ""; } }
		public string error { get { return isDone && request.IsFaulted ? request.Exception.InnerException.Message : null; } }
	}
}
