using System.Collections.Generic;
using System.IO;
using System.Linq;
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
}
