// The host example: starts the game on the engine stand-in with its first scene and the player's data folder,
// then plays the commands read from standard input and prints the screen after each. The game runs in real
// time, as on a device: its frames keep pace with the clock, also while it waits for the next line.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Globalization;
using System.Threading;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		string scene = args.Length > 0 ? args[0] : "Loader";
		string data = args.Length > 1 ? args[1] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".racing-player");
		Directory.CreateDirectory(data);
		var lines = new BlockingCollection<string>();
		// Console.ReadLine blocks, so lines are read on their own thread and queued while the main
		// loop keeps running frames. CompleteAdding at end of input lets the loop end once the
		// queue is empty. IsBackground keeps a blocked read from holding the process open after
		// quit.
		new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
		Host.RealTime = true;
		Host.Start(scene, data);
		// The first screen is printed only after one second of frames has run.
		Host.RunSeconds(1f);
		Console.WriteLine(Host.ScreenText());

		string line;
		float number;
		// The loop ends when the game asks to quit, or when input has ended and every queued line
		// has been taken.
		while (!Host.QuitRequested && !lines.IsCompleted)
		{
			// No line is waiting, so one frame runs. In real time that frame sleeps to the clock,
			// so this loop does not spin.
			if (!lines.TryTake(out line)) { Host.RunFrames(1); continue; }
			// The command is split from the rest at the first space only. tap, gui and type take
			// the rest whole, spaces included.
			string[] parts = line.Trim().Split(new[] { ' ' }, 2);
			string arg = parts.Length > 1 ? parts[1] : "";
			string[] words = arg.Split(' ');
			switch (parts[0])
			{
				case "tap":
					// This is checked first because Host.Tap throws on an unknown path. continue
					// skips the second of frames and the screen print.
					if (Host.Find(arg) == null) { Console.WriteLine("no object " + arg); continue; }
					Host.Tap(arg);
					break;
				case "hold":
				case "swipe":
					// The seconds value is always the last word and the object path is always the
					// first, so these two commands cannot take a path with spaces. Any direction
					// other than "down" counts as up.
					if (words.Length < (parts[0] == "hold" ? 2 : 3) || !TryNumber(words[words.Length - 1], out number)) goto default;
					if (Host.Find(words[0]) == null) { Console.WriteLine("no object " + words[0]); continue; }
					// as SwipeControl reads them: down brakes (its screen point rises), up fires a nitro tank (it falls)
					float rise = parts[0] == "hold" ? 0f : words[1] == "down" ? 0.5f : -0.5f;
					Host.Hold(words[0], number, rise);
					break;
				case "tilt": if (!TryNumber(arg, out number)) goto default; Host.SetTilt(new Vector3(number, 0, 0)); break;
				case "offline": Host.SetConnected(false); break;
				case "online": Host.SetConnected(true); break;
				case "back": Host.PressEscape(); break;
				case "wait": if (!TryNumber(arg, out number)) goto default; Host.RunSeconds(number); break;
				case "gui": Host.ClickGui(arg); break;
				case "type": Host.Type(arg); break;
				// quit returns at once, with no further frames run and no final screen printed.
				case "quit": return;
				default: Console.WriteLine("commands: tap <object path>, hold <object path> <seconds>, swipe <object path> up|down <seconds>, tilt <x>, offline, online, back, wait <seconds>, gui <label>, type <text>, quit"); continue;
			}
			// Each accepted command is followed by one second of frames and a fresh screen.
			Host.RunSeconds(1f);
			Console.WriteLine("--");
			Console.WriteLine(Host.ScreenText());
		}
	}

	static bool TryNumber(string text, out float number)
	{
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
	}
}
