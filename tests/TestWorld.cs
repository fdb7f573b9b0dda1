using System;
using System.IO;
using UnityEngine;

/// <summary>
/// A fresh stand-in world per test: no objects, no prefs file, then a scene built by a builder.
/// </summary>
public static class TestWorld
{
	/// <summary>Clears the world and loads a scene made by build (Awake runs after it set the fields).</summary>
	public static void Load(Action build)
	{
		Host.Reset();
		PlayerPrefs.FilePath = null;
		Host.RegisterScene("Test", build);
		Host.LoadScene("Test");
	}

	/// <summary>Clears the world and the prefs, registers the example's scenes given and loads one.</summary>
	public static void Scene(string scene, params Action[] register)
	{
		Host.Reset();
		PlayerPrefs.FilePath = null;
		PlayerPrefs.DeleteAll();
		foreach (Action r in register) r();
		Host.LoadScene(scene);
	}

	/// <summary>A scene with the persistent managers of example/Scenes/Managers.cs, plus what more builds.</summary>
	public static void Managers(Action more = null)
	{
		Load(() => { global::Managers.Build(); if (more != null) more(); });
	}

	/// <summary>What the action writes to standard output (the game's log).</summary>
	public static string Log(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try { action(); }
		finally { Console.SetOut(old); }
		return w.ToString();
	}
}
