using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the program as the console does: a fresh player, the registered scenes, typed commands, and what came out.</summary>
public class Play
{
	public List<string> lines = new List<string>();

	public Play(string scene, params string[] prefs)
	{
		Engine.Reset();
		Engine.output = lines.Add;
		Program.Register();
		for (int i = 0; i + 1 < prefs.Length; i += 2)
		{
			int n;
			if (int.TryParse(prefs[i + 1], out n)) PlayerPrefs.SetInt(prefs[i], n); else PlayerPrefs.SetString(prefs[i], prefs[i + 1]);
		}
		StandInConsole.Run(scene, new StringReader(""), null);
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public List<string> Do(params string[] commands)
	{
		int from = lines.Count;
		foreach (string c in commands) StandInConsole.Execute(c);
		return lines.Skip(from).ToList();
	}

	public string Show() { return string.Join("\n", Do("show")); }
	public static bool Reached(string scene) { return Application.loadedLevelName == scene; }
	public void NoErrors() { Assert.Empty(Engine.errors); }
	public static mapGenerator Generator() { return Camera.main.GetComponent<mapGenerator>(); }
	public static mainScript MainScript() { return Camera.main.GetComponent<mainScript>(); }

	/// <summary>A drag over a chain of that many fruits of the board, each sharing colour or shape with the one before,
	/// holding the fruit named (as "pearl_green"), if the board has one.</summary>
	public static string Chain(int length, string with = "")
	{
		string[] fruit = Enumerable.Range(0, 49).Select(t => GameObject.Find(t % 7 + "_" + t / 7).guiTexture.texture?.name ?? "").Select(n => Regex.IsMatch(n, "^Items/[a-z]+_[a-z]+$") ? n.Substring(6) : null).ToArray();
		for (int t = 0; t < 49; t++)
		{
			var path = new List<int> { t };
			if (fruit[t] != null && Link(fruit, path, length, with)) return "drag " + string.Join(" ", path.Select(i => i % 7 + "_" + i / 7));
		}
		return null;
	}

	static bool Link(string[] fruit, List<int> path, int length, string with)
	{
		if (path.Count == length) return with == "" || path.Any(t => fruit[t] == with);
		int last = path[path.Count - 1];
		string[] a = fruit[last].Split('_');
		for (int x = last % 7 - 1; x <= last % 7 + 1; x++)
			for (int y = last / 7 - 1; y <= last / 7 + 1; y++)
			{
				int t = y * 7 + x;
				if (x < 0 || x > 6 || y < 0 || y > 6 || path.Contains(t) || fruit[t] == null) continue;
				string[] b = fruit[t].Split('_');
				if (a[0] != b[0] && a[1] != b[1]) continue;
				path.Add(t);
				if (Link(fruit, path, length, with)) return true;
				path.RemoveAt(path.Count - 1);
			}
		return false;
	}
}
