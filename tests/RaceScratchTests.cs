using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class RaceScratchTests
{
	readonly ITestOutputHelper o;
	public RaceScratchTests(ITestOutputHelper o) { this.o = o; }

	static void TapNamed(string list, string name)
	{
		foreach (Transform c in Host.Find(list).transform)
		{
			Transform n = c.Find("Name");
			if (n != null && n.GetComponent<TextMesh>().text == name) { Host.Tap(n.gameObject); Host.RunSeconds(1f); return; }
		}
		throw new ArgumentException(name);
	}

	[Fact]
	public void RaceScratch()
	{
		Game.StartMenu();
		Game.Tap("Menu/Main/Play");
		TapNamed("Menu/Modes/Anchor/List", "Classic");
		o.WriteLine(Game.Screen);
		TapNamed("Menu/Maps/Anchor/List", "Green Valley");
		o.WriteLine("---- car\n" + Game.Screen);
		Host.Tap("Menu/CarDetails/Buttons/Play");
		for (int i = 0; i < 60; i++) { Host.RunSeconds(0.25f); if (GameController.instance != null && GameController.instance.raceStarted) { var cs = (Car[])typeof(GameController).GetField("cars", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(GameController.instance); foreach (var c in cs) o.WriteLine("car " + c.id + " hp " + c.hitpoints + " act " + c.gameObject.activeSelf + " pos " + c.transform.position + " prog " + TrackController.instance.progress[c.id]); } o.WriteLine("---- t" + i); }
		for (int i = 0; i < 8; i++) { Host.RunSeconds(5f); o.WriteLine("---- T" + i + "\n" + Game.Screen); }
		o.WriteLine(string.Join("\n", Host.Errors));
		var r = RaceData.current;
		for (int i = 0; i < r.racerResults.Length; i++) { var x = r.racerResults[i]; o.WriteLine(i + ": id " + x.racerID + " t " + x.time + " c " + x.cancelled + " d " + x.destroyed + " g " + x.otherGoalCount); }
	}
}
