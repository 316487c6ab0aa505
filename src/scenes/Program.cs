using System;
using System.Reflection;
using UnityEngine;

/// <summary>Marks a prefab builder with the path that Resources.Load asks for.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class PrefabAttribute : Attribute
{
	public string path;
	public PrefabAttribute(string path) { this.path = path; }
}

public static class Program
{
	/// <summary>Registers every scene builder (the public static methods of scenes) and every prefab builder.</summary>
	public static void Register()
	{
		foreach (MethodInfo m in typeof(scenes).GetMethods(BindingFlags.Public | BindingFlags.Static))
		{
			MethodInfo method = m;
			PrefabAttribute prefab = m.GetCustomAttribute<PrefabAttribute>();
			if (prefab != null) Engine.prefabs[prefab.path] = () => (GameObject)method.Invoke(null, null);
			else if (m.GetParameters().Length == 0 && m.ReturnType == typeof(void)) Engine.scenes[m.Name] = () => method.Invoke(null, null);
		}
	}

	/// <summary>Starts at initManager, or at the scene named on the command line, and reads typed commands.</summary>
	public static void Main(string[] args)
	{
		Register();
		StandInConsole.Run(args.Length > 0 ? args[0] : "initManager", System.Console.In, "playerprefs.txt");
	}
}
