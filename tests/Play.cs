using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine, GlobalStatics and PlayerPrefs are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs scenes built by the host's scene code through the engine's frame loop, as a player would:
/// frames, taps, presses; an exception inside the game fails the test.
/// </summary>
static class Play
{
	public static readonly List<string> Lines = new List<string>();

	static readonly Dictionary<FieldInfo, object> FirstStatics = new Dictionary<FieldInfo, object>();

	/// <summary>Before any test: PlayerPrefs go to a folder of the tests' own, and the first values of
	/// GlobalStatics are kept.</summary>
	[ModuleInitializer]
	internal static void Init()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_PREFS", Path.Combine(dir, "prefs.txt"));
		foreach (FieldInfo f in typeof(GlobalStatics).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			FirstStatics[f] = f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null);
		Engine.Log += line => Lines.Add(line);
	}

	/// <summary>
	/// As at a new start of the program: a fresh engine, GlobalStatics at their first values and no
	/// PlayerPrefs; then the named scene is built. Its scripts wake up on the first frame that runs, so
	/// a test may set inspector values, statics or prefs before that.
	/// </summary>
	public static void Scene(string name)
	{
		Engine.Reset();
		Engine.SceneBuilder = Scenes.Build;
		foreach (KeyValuePair<FieldInfo, object> f in FirstStatics)
			f.Key.SetValue(null, f.Value is Array a ? a.Clone() : f.Value);
		PlayerPrefs.DeleteAll();
		Lines.Clear();
		Scenes.Build(name);
	}

	/// <summary>Runs the frame loop for that many seconds of game time; no exception may occur.</summary>
	public static void Run(float seconds)
	{
		Engine.Run(seconds);
		Assert.DoesNotContain(Lines, line => line.StartsWith("Exception in"));
	}

	/// <summary>Touches the visible control labelled so, then runs a frame.</summary>
	public static void Tap(string label)
	{
		Assert.True(UI.firstToolkit.tapLabel(label), "no visible control " + label);
		Run(0.02f);
	}

	/// <summary>Presses an input button for one frame.</summary>
	public static void Press(string button)
	{
		Input.PressButton(button);
		Run(0.02f);
	}

	public static T Get<T>(string tag) where T : Component
	{
		return GameObject.FindWithTag(tag).GetComponent<T>();
	}

	public static bool Shows(string label)
	{
		return UI.firstToolkit.findLabel(label) != null;
	}
}
