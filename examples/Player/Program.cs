// The host example: starts the game on the engine stand-in with its first scene and the player's data folder,
// then plays the commands read from standard input and prints the screen after each.
using System;
using System.IO;
using System.Globalization;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		string scene = args.Length > 0 ? args[0] : "Loader";
		string data = args.Length > 1 ? args[1] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".racing-player");
		Directory.CreateDirectory(data);
		Host.Start(scene, data);
		Host.RunSeconds(1f);
		Console.WriteLine(Host.ScreenText());

		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] parts = line.Trim().Split(new[] { ' ' }, 2);
			string arg = parts.Length > 1 ? parts[1] : "";
			switch (parts[0])
			{
				case "tap":
					if (Host.Find(arg) == null) { Console.WriteLine("no object " + arg); continue; }
					Host.Tap(arg);
					break;
				case "back": Host.PressEscape(); break;
				case "wait": Host.RunSeconds(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "gui": Host.ClickGui(arg); break;
				case "quit": return;
				default: Console.WriteLine("commands: tap <object path>, back, wait <seconds>, gui <label>, quit"); continue;
			}
			Host.RunSeconds(1f);
			Console.WriteLine("--");
			Console.WriteLine(Host.ScreenText());
		}
	}
}
