using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Xunit;

/// <summary>A second start of the built player, a new process on the same data folder, resumes the saved game.
/// The player runs in real time, so its sessions stay short: a race's saved results are tested in-process.</summary>
public class RaceResumeTests
{
	[Fact]
	public void SecondStartResumesTheOptionsAndTheSpendOfTheFirst()
	{
		string player = BuildPlayer();
		string data = Game.NewDataFolder();
		string first = Play(player, data, "tap Menu/Main/Settings\ntap Menu/Options/Units\ntap Menu/Options/TopBar/Back\ntap Menu/Main/Garage\n"
			+ "tap Menu/Garage/List/GarageCarDisplay(Clone)[1]/Name\ntap Menu/CarDetails/Buttons/Unlock\ntap PopupSpend(Clone)/Ok\nquit\n");
		// The unlock costs 2 000 gold: 50 000 in this session, 48 000 on the second start.
		Assert.Contains("Menu/InfoBar/Gold: 50 000\n", first);
		Assert.Contains("Menu/CarDetails/Buttons/Buy: Buy\n", first); // the Racer is unlocked: now for sale

		string second = Play(player, data, "tap Menu/Main/Settings\ntap Menu/Options/TopBar/Back\ntap Menu/Main/Garage\nquit\n");
		Assert.Contains("Menu/InfoBar/Gold: 48 000\n", second);
		// The units changed in the first session are read back from the data folder.
		Assert.Contains("Menu/Options/Units: MPH\n", second);
		Assert.Contains("GarageCarDisplay(Clone)[1]/Status: For sale\n", second);
	}

	[Fact]
	public void SecondStartTakesASaveFromALongerCarListAndPalette()
	{
		string data = Game.NewDataFolder(); // the last car index and the Rookie's colour past today's car list and palette
		// The saved car index and the Rookie's colour are past today's lists; the save must still
		// load, with the Rookie shown.
		File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{\"SavedLastCar\":\"i:3\",\"car1\":\"s:1;1;1;0;0|0;100;0|0.0|0;0|0.0|0;8;0\"}");
		string output = Play(BuildPlayer(), data, "tap Menu/Main/Play\ntap Menu/Modes/Anchor/List/ModeDisplay(Clone)/Name\n"
			+ "tap Menu/Maps/Anchor/List/MapDisplay(Clone)/Name\nquit\n");
		Assert.Contains("Menu/CarDetails/CarPick/Name: Rookie\n", output);
	}

	/// <summary>Builds the example once into a lasting folder (later builds are incremental), one test run at a time.</summary>
	static string BuildPlayer([CallerFilePath] string here = "")
	{
		string output = Path.Combine(Path.GetTempPath(), "racing-tests", "player");
		string project = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(here)), "examples", "Player", "Player.csproj");
		// A named, system-wide mutex keeps test runs in parallel processes from building into the
		// same folder at the same time.
		using (var mutex = new Mutex(false, "racing-tests-player"))
		{
			mutex.WaitOne();
			// -nodeReuse:false leaves no MSBuild node process running after the build.
			try { Run("dotnet", "build \"" + project + "\" --artifacts-path \"" + output + "\" -nodeReuse:false", ""); }
			finally { mutex.ReleaseMutex(); }
		}
		return Path.Combine(output, "bin", "Player", "debug", "Player.dll");
	}

	static string Play(string player, string data, string commands)
	{
		// Carriage returns are dropped so the output matches the \n line ends used in the asserts.
		return Run("dotnet", "\"" + player + "\" Loader \"" + data + "\"", commands).Replace("\r", "");
	}

	static string Run(string file, string arguments, string input)
	{
		var start = new ProcessStartInfo(file, arguments) { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
		using (Process process = Process.Start(start))
		{
			// The input is closed so the player reads its commands to the end; stderr is drained
			// in the background so a full error pipe cannot stall the read of stdout.
			process.StandardInput.Write(input);
			process.StandardInput.Close();
			process.BeginErrorReadLine();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			// On failure the player's output becomes the message.
			Assert.True(process.ExitCode == 0, output);
			return output;
		}
	}
}
