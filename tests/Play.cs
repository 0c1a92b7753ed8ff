using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads a level as the example builds it, on a fresh engine, with options in a temporary file.</summary>
public static class Play
{
	public static readonly string OptionsFile = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Environment.ProcessId + ".phn");

	static Play() { System.AppDomain.CurrentDomain.ProcessExit += (sender, e) => File.Delete(OptionsFile); }

	public static void Load(string level)
	{
		PlayerLoop.Reset();
		Random.InitState(1);
		File.Delete(OptionsFile);
		SaveLoad.currentFilePath = OptionsFile;
		Scenes.Register();
		PlayerLoop.Boot(level);
	}

	public static GameObject Find(string path) { return PlayerLoop.Find(path); }
	public static T Get<T>(string path) { return PlayerLoop.Find(path).GetComponent<T>(); }

	/// <summary>Holds the tokens (buttons, keys, Axis=value) for that many frames.</summary>
	public static void Hold(int frames, params string[] tokens)
	{
		PlayerLoop.Hold(tokens);
		PlayerLoop.Step(frames);
		PlayerLoop.Hold();
	}

	public static void Frames(int frames) { PlayerLoop.Step(frames); }
}
