using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Xunit;

/// <summary>Job 20: a second start of the built player, a new process on the same data folder, resumes the saved game.</summary>
public class RaceResumeTests
{
	const string ToCarDetails = "wait 5\ntap Menu/Main/Play\ntap Menu/Modes/Anchor/List/ModeDisplay(Clone)/Name\n"
		+ "tap Menu/Maps/Anchor/List/MapDisplay(Clone)/Name\n";

	[Fact]
	public void SecondStartResumesTheCarDamagedInTheFirst()
	{
		string player = BuildPlayer();
		string data = Game.NewDataFolder();
		string first = Play(player, data, "wait 5\ntap Menu/Main/Settings\ntap Menu/Options/Units\ntap Menu/Options/TopBar/Back\n"
			+ ToCarDetails + "tap Menu/CarDetails/Buttons/Play\n" + string.Concat(Enumerable.Repeat("wait 1\n", 40))
			+ "tap UI/Finished/Menu\nwait 2\ntap Menu/Results/Continue\nwait 2\nback\nback\ntap Menu/Main/Garage\n"
			+ "tap Menu/Garage/List/GarageCarDisplay(Clone)[1]/Name\ntap Menu/CarDetails/Buttons/Unlock\ntap PopupSpend(Clone)/Ok\nquit\n");
		Assert.Contains("Menu/CarDetails/Stats/HitPoints: 100/100", first);
		Assert.Contains("UI/Finished/Text: ", first);
		string hitpoints = first.Split('\n').Last(l => l.StartsWith("UI/HUD/Hitpoints: ")).Substring(18);
		Assert.NotEqual("100", hitpoints);
		string gold = first.Split('\n').Last(l => l.StartsWith("Menu/InfoBar/Gold: "));
		Assert.Equal("Menu/InfoBar/Gold: 48 000", gold); // 2000 spent on the Racer after the race

		// The played map now cools down: the garage leads to the car
		string second = Play(player, data, "wait 5\ntap Menu/Main/Settings\ntap Menu/Options/TopBar/Back\n"
			+ "tap Menu/Main/Garage\ntap Menu/Garage/List/GarageCarDisplay(Clone)/Name\nquit\n");
		Assert.Contains(gold + "\n", second);
		Assert.Contains("Menu/Options/Units: MPH\n", second);
		Assert.Contains("GarageCarDisplay(Clone)[1]/Status: For sale\n", second);
		Assert.Contains("Menu/CarDetails/Stats/HitPoints: " + hitpoints + "/100", second);
	}

	/// <summary>Builds the example once into a lasting folder (later builds are incremental), one test run at a time.</summary>
	static string BuildPlayer([CallerFilePath] string here = "")
	{
		string output = Path.Combine(Path.GetTempPath(), "racing-tests", "player");
		string project = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(here)), "examples", "Player", "Player.csproj");
		using (var mutex = new Mutex(false, "racing-tests-player"))
		{
			mutex.WaitOne();
			try { Run("dotnet", "build \"" + project + "\" --artifacts-path \"" + output + "\" -nodeReuse:false", ""); }
			finally { mutex.ReleaseMutex(); }
		}
		return Path.Combine(output, "bin", "Player", "debug", "Player.dll");
	}

	static string Play(string player, string data, string commands)
	{
		return Run("dotnet", "\"" + player + "\" Loader \"" + data + "\"", commands).Replace("\r", "");
	}

	static string Run(string file, string arguments, string input)
	{
		var start = new ProcessStartInfo(file, arguments) { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
		using (Process process = Process.Start(start))
		{
			process.StandardInput.Write(input);
			process.StandardInput.Close();
			process.BeginErrorReadLine();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			Assert.True(process.ExitCode == 0, output);
			return output;
		}
	}
}
