// Stand-in for Unity 4's static services: Application (LoadLevel through the registered scene
// builders, Quit), Screen (640 x 960), Input (set by the console and by tests), Time (virtual),
// PlayerPrefs (in memory, saved to a text file by the program), Resources (TextAssets from the
// Resources folder, prefabs from the registered builders, blank placeholders for art) and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get { return Engine.sceneName; } }
		public static void LoadLevel(string name) { Engine.pendingScene = name; }
		public static AsyncOperation LoadLevelAsync(string name) { Engine.pendingScene = name; return new AsyncOperation(); }
		public static void Quit() { Engine.quit = true; }
	}

	public static class Screen
	{
		public static int width = 640, height = 960;
	}

	public static class Time
	{
		public static float time, deltaTime = Engine.Step;
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		public static Vector3 mousePosition;
		static bool down, up;
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static bool GetMouseButtonDown(int b) { return b == 0 && down; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && up; }
		public static bool GetKeyDown(KeyCode k) { return keys.Contains(k); }
		/// <summary>The button goes down at that point for the next frame.</summary>
		public static void Press(Vector3 p) { mousePosition = p; down = true; }
		public static void Move(Vector3 p) { mousePosition = p; }
		public static void Release(Vector3 p) { mousePosition = p; up = true; }
		public static void Key(KeyCode k) { keys.Add(k); }
		internal static void EndFrame() { down = false; up = false; keys.Clear(); }
		internal static void Clear() { EndFrame(); mousePosition = Vector3.zero; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string k) { return GetInt(k, 0); }
		public static int GetInt(string k, int d) { object v; return prefs.TryGetValue(k, out v) && v is int ? (int)v : d; }
		public static float GetFloat(string k) { return GetFloat(k, 0); }
		public static float GetFloat(string k, float d) { object v; return prefs.TryGetValue(k, out v) && v is float ? (float)v : d; }
		public static string GetString(string k) { return GetString(k, ""); }
		public static string GetString(string k, string d) { object v; return prefs.TryGetValue(k, out v) && v is string ? (string)v : d; }
		public static void SetInt(string k, int v) { prefs[k] = v; }
		public static void SetFloat(string k, float v) { prefs[k] = v; }
		public static void SetString(string k, string v) { prefs[k] = v; }
		public static bool HasKey(string k) { return prefs.ContainsKey(k); }
		public static void DeleteAll() { prefs.Clear(); }
		public static IEnumerable<KeyValuePair<string, object>> All() { return prefs.OrderBy(p => p.Key, StringComparer.Ordinal); }

		/// <summary>One pref a line: key, type (i, f, s) and value, tab-separated; line breaks in strings escaped.</summary>
		public static void Load(string file)
		{
			if (!File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] p = line.Split(new[] { '\t' }, 3);
				if (p.Length < 3) continue;
				if (p[1] == "i") prefs[p[0]] = int.Parse(p[2], CultureInfo.InvariantCulture);
				else if (p[1] == "f") prefs[p[0]] = float.Parse(p[2], CultureInfo.InvariantCulture);
				else prefs[p[0]] = p[2].Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");
			}
		}
		public static void Write(string file)
		{
			File.WriteAllLines(file, All().Select(p => p.Key + "\t" + (p.Value is int ? "i\t" + p.Value : p.Value is float ? "f\t" + ((float)p.Value).ToString(CultureInfo.InvariantCulture)
				: "s\t" + ((string)p.Value).Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\t", "\\t"))));
		}
	}

	public static class Resources
	{
		/// <summary>The folder of the data files; the build copies Resources/ beside the program.</summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, null); }
		public static Object Load(string path, Type type)
		{
			if (type == null || type == typeof(GameObject) || type == typeof(Object))
			{
				GameObject g = Engine.Prefab(path);
				if (g != null) return g;
				if (type == typeof(GameObject)) return null;
			}
			if (type == null || type == typeof(TextAsset) || type == typeof(Object))
			{
				foreach (string ext in new[] { ".xml", ".txt", ".json", "" })
					if (File.Exists(Path.Combine(root, path + ext)))
						return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(Path.Combine(root, path + ext)) };
				if (type == typeof(TextAsset)) return null;
			}
			// Missing art: a blank placeholder named after its path.
			string key = path + "|" + type;
			Object o;
			if (!placeholders.TryGetValue(key, out o))
			{
				Type t = type == null || type == typeof(Object) || type == typeof(Texture) ? typeof(Texture2D) : type;
				o = (Object)Activator.CreateInstance(t);
				o.name = path;
				placeholders[key] = o;
			}
			return o;
		}
	}

	public static class Debug
	{
		public static void Log(object m) { Write("log: " + m); }
		public static void LogError(object m) { Engine.errors.Add("" + m); Write("error: " + m); }
		static void Write(string s) { if (Engine.output != null) Engine.output(s); }
	}
}
