/*
 * Runs the MenuMock debug scene through its on-screen GUI buttons, found by their labels, and
 * checks the debug race it starts and the overlays it toggles. Game.Screen lists each GUI button
 * as a line starting with "gui: ", and the tests match against those lines.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The MenuMock debug scene, its debug race and the other debug overlays.</summary>
public class RaceDebugTests : RaceTest
{
	[Fact]
	public void MenuMockRunsADebugRaceAndListsItsResults()
	{
		Game.Start("MenuMock", 0.5f);
		Assert.Contains("gui: Track1", Game.Screen);
		// Typing 3 before choosing Track1 sets the racer count that the debug race is then checked
		// for.
		Host.Type("3");
		Host.ClickGui("Track1");
		Racing.ToStart();
		Assert.True(RaceData.IsDebug());
		Assert.Equal(3, Racing.Track.racerCount);
		Assert.Equal("1/1", Game.Text("UI/HUD/Lap"));
		Racing.ToEnd();
		Game.Tap("UI/Finished/Menu", 0.5f);
		Assert.NotNull(Host.Find("MenuMock"));
		RaceData race = RaceData.current;
		// Each result becomes a box text of name, time and Yes or No for cancelled; the labels
		// hold an escaped \n, so the lambda writes the two characters backslash and n.
		string boxes = string.Join("\n", Array.ConvertAll(race.racerResults,
			r => "gui: " + race.racers[r.racerID].name + "\\n" + r.time + "\\n" + (r.cancelled ? "Yes" : "No")));
		Assert.Contains(boxes, Game.Screen);
		Assert.Contains("gui: Player\\n", boxes);
		Game.NoErrors();
	}

	[Fact]
	public void DebugOverlaysReactToTheirButtons()
	{
		Game.Start("MenuMock", 0.5f);
		bool fog = RenderSettings.fog;
		FogMode fogMode = RenderSettings.fogMode;
		Host.ClickGui("Toggle BG");
		Host.ClickGui("Toggle GFX");
		// Button labels carry their current state, so the fog button is found by the value read
		// before the click, and one frame later it shows the opposite.
		Host.ClickGui("Toggle fog\\n" + (fog ? "Yes" : "No"));
		Host.ClickGui("Cycle fog\n" + fogMode);
		Assert.False(Game.Shows("MenuMock/TrackDebug/Background"));
		Assert.False(Game.Shows("MenuMock/TrackDebug/GFX"));
		Assert.Equal(!fog, RenderSettings.fog);
		Assert.NotEqual(fogMode, RenderSettings.fogMode);
		Host.RunFrames(1);
		Assert.Contains("gui: Toggle fog\\n" + (fog ? "No" : "Yes"), Game.Screen);
		// Slow brings the time scale down to 0.
		Host.ClickGui("Slow");
		Assert.Equal(0f, Time.timeScale);
		Game.NoErrors();
	}
}
