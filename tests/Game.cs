using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game on the engine stand-in's host, as a player would.</summary>
public static class Game
{
	public static string NewDataFolder()
	{
		// Each call makes a new folder, so prefs saved by one test never load in another.
		string folder = Path.Combine(Path.GetTempPath(), "racing-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	/// <summary>Starts a scene with a fresh data folder and lets it settle.</summary>
	public static void Start(string scene, float seconds = 2f)
	{
		Host.Start(scene, NewDataFolder());
		Host.RunSeconds(seconds);
	}

	/// <summary>Starts the menu with a fresh player (the game's own debug reset).</summary>
	public static void StartMenu()
	{
		// No frames run before the clear, so the menu settles on the cleared player rather than on
		// saved data.
		Start("Menu", 0f);
		PlayerData.DebugClear();
		Host.RunSeconds(2f);
	}

	public static void Tap(string path, float settle = 1f)
	{
		Host.Tap(path);
		Host.RunSeconds(settle);
	}

	public static string Screen { get { return Host.ScreenText(); } }

	public static bool Shows(string path)
	{
		GameObject go = Host.Find(path);
		return go != null && go.activeInHierarchy;
	}

	public static string Text(string path)
	{
		return Host.Find(path).GetComponent<TextMesh>().text;
	}

	public static void NoErrors()
	{
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
	}
}
