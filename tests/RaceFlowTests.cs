/*
 * Plays races reached from the menu: the loading screen that presents the chosen map, a Classic
 * race with its HUD, controls, pause and exit, and each mode run to its finish and results.
 * Racing.Menu prepares a mode, Racing.Choose picks it, and RunUntil, ToStart and ToEnd advance the
 * game. Every test checks Game.NoErrors last.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The race loading screen, the race itself and each mode to its end, reached from the menu.</summary>
public class RaceFlowTests : RaceTest
{
	[Theory]
	[InlineData("010", "menuTrophyIconSilver", "400 1 70")]
	[InlineData("111", "menuTrophyIconGold", null)]
	public void LoaderShowsTheRaceAheadThenGivesWayToIt(string goalSteps, string trophy, string rewards)
	{
		// The goal steps are set and saved before the mode is chosen so the loader reads them:
		// "010" shows Silver and a reward line of gold, VIP and XP, while "111" shows Gold and no
		// rewards.
		MapData map = Racing.Menu(GameMode.Classic);
		map.goal.Load(goalSteps);
		map.Save();
		Racing.Choose(GameMode.Classic);
		Host.RunFrames(1);
		// A trailing newline is added so that expected lines ending in \n can match the last line
		// of the screen too.
		string screen = Game.Screen + "\n";
		foreach (string line in new[] { "Top/MapName: Green Valley", "Top/Laps: 2", "Top/Mode: Classic",
			"Bottom/Instructions: Get to the finish line first", "Bottom/Bonus/Gold: 50", "Bottom/Bonus/XP: 10", "Bottom/Bonus/HP: 20" })
			Assert.Contains("RaceLoader(Clone)/" + line + "\n", screen);
		Assert.Contains("RaceLoader(Clone)/Bottom/Position: " + trophy + "\n", screen);
		Assert.Equal(rewards != null, Game.Shows("RaceLoader(Clone)/Bottom/Rewards"));
		if (rewards != null)
			Assert.Equal(rewards, Game.Text("RaceLoader(Clone)/Bottom/Rewards/Gold") + " " + Game.Text("RaceLoader(Clone)/Bottom/Rewards/Vip")
				+ " " + Game.Text("RaceLoader(Clone)/Bottom/Rewards/XP"));

		// The bar follows the track's loading, then the loader goes and the countdown starts
		Material bar = Host.Find("RaceLoader(Clone)/Bottom/Bar").GetComponent<SpriteRenderer>().material;
		// Only positive cutoffs that differ from the last one recorded are kept, so the list holds
		// the distinct steps of the bar until the Game object appears.
		var cutoffs = new List<float>();
		Racing.RunUntil(() =>
		{
			float cutoff = bar.GetFloat("_CutoffLength");
			if (cutoff > 0 && (cutoffs.Count == 0 || cutoffs[cutoffs.Count - 1] != cutoff))
				cutoffs.Add(cutoff);
			return Host.Find("Game") != null;
		});
		// The bar starts full at 1, and by the time Game exists at least three distinct values
		// have been recorded, the last below 0.5.
		Assert.Equal(1f, cutoffs[0]);
		Assert.True(cutoffs.Count > 2 && cutoffs[cutoffs.Count - 1] < 0.5f, string.Join(" ", cutoffs));
		// The loader still shows once the track has loaded, and it goes only when the countdown
		// reaches 3.
		Assert.True(Game.Shows("RaceLoader(Clone)/Top/MapName"));
		Racing.RunUntil(() => Game.Screen.Contains("UI/Countdown: 3"));
		Assert.Null(Host.Find("RaceLoader(Clone)"));
		Game.NoErrors();
	}

	[Fact]
	public void RaceCountsDownDrivesPausesResetsAndGoesBackToTheMenu()
	{
		Racing.Menu(GameMode.Classic);
		// The units are set to MPH before the mode is chosen, so both the HUD's units label and
		// its speed use miles.
		Options.SpeedUnits = SpeedDisplayUnits.MPH;
		Racing.Choose(GameMode.Classic);
		Racing.RunUntil(() => Game.Screen.Contains("UI/Countdown: 3"));
		// One frame after the countdown shows 3, the HUD is in its starting state: no time yet,
		// 4th of four racers and lap 1 of 2.
		Host.RunFrames(1);
		Assert.Equal("0:00.00", Game.Text("UI/HUD/Time"));
		Assert.Equal("4th", Game.Text("UI/HUD/Position"));
		Assert.Equal("1/2", Game.Text("UI/HUD/Lap"));
		Assert.Equal("MPH", Game.Text("UI/HUD/Speed/Units"));
		Assert.True(Game.Shows("UI/Controls/Left") && Game.Shows("UI/Controls/Right"));
		Host.RunSeconds(2f);
		// Two seconds later the countdown reads 1 and the race has not started yet; ToStart then
		// runs on until GO!.
		Assert.Equal("1", Game.Text("UI/Countdown"));
		Assert.False(GameController.instance.raceStarted);
		Racing.ToStart();
		Assert.Equal("GO!", Game.Text("UI/Countdown"));

		// The player runs into a stalled car: the HUD shows the damage
		Car player = Racing.Find(0);
		// The first car found is the player, id 0, whose hitpoints are read before the crash so
		// the HUD can be checked against the drop.
		Assert.Equal(0, player.id);
		int hitpoints = player.hitpoints;
		Racing.StallUntilCrash(1);
		Host.RunFrames(1);
		Assert.True(player.hitpoints < hitpoints);
		Assert.Equal(player.hitpoints.ToString(), Game.Text("UI/HUD/Hitpoints"));

		// Every car drives; the HUD follows the time, the position and the speed in miles
		float[] from = (float[])Racing.Track.progress.Clone();
		// Progress is copied before the four seconds, since the track keeps updating its own
		// array; each car must gain more than 5.
		Host.RunSeconds(4f);
		for (int i = 0; i < from.Length; i++)
			Assert.True(Racing.Track.progress[i] > from[i] + 5f, "car " + i);
		Drivetrain drive = player.GetComponent<Drivetrain>();
		Assert.Matches(@"^0:0[56]\.\d\d$", Game.Text("UI/HUD/Time"));
		Assert.Equal(Helper.IntToOrdinal(Racing.Track.GetRacerPosition(0) + 1), Game.Text("UI/HUD/Position"));
		// The expected text is the display speed doubled, divided by 1.609 for miles and
		// truncated: a display speed of 40 gives 80 / 1.609 = 49.7, shown as 49.
		Assert.Equal(((int)(drive.GetDisplaySpeed() * 2 / 1.609f)).ToString(), Game.Text("UI/HUD/Speed"));
		Assert.True(Host.Find("UI/HUD/ProgressBar/M0").transform.localPosition.x > 0f);
		Assert.False(Game.Shows("UI/Countdown"));

		// Held, the right and the left buttons steer the car to either side of its line
		Host.Hold("UI/Controls/Right", 1f);
		Assert.True(Racing.Side(0) > 1f);
		Host.Hold("UI/Controls/Left", 1f);
		Assert.True(Racing.Side(0) < -1f);

		// A swipe up fires a nitro tank, faster than the car's own top speed
		int tanks = int.Parse(Game.Text("UI/HUD/Nitro"));
		// A negative vertical swipe is up and fires nitro, while the checkpoint test holds a swipe
		// of 0.5, which is down and brakes.
		Host.Hold("UI/Controls/Swipe", 0.5f, -0.5f);
		Host.RunSeconds(0.5f);
		Assert.Equal((tanks - 1).ToString(), Game.Text("UI/HUD/Nitro"));
		Assert.True(drive.velo > drive.speedLimit);

		// Escape pauses the race and resumes it
		Host.PressEscape();
		Assert.True(Game.Shows("UI/PauseWindow"));
		Assert.False(Game.Shows("UI/HUD"));
		// While paused, the timer text and car 2's progress must stay the same over two seconds,
		// and both move again after Escape resumes.
		string time = Timer.instance.FormattedTime;
		float at = Racing.Track.progress[2];
		Host.RunSeconds(2f);
		Assert.Equal(time, Timer.instance.FormattedTime);
		Assert.Equal(at, Racing.Track.progress[2]);
		Host.PressEscape();
		Host.RunSeconds(0.5f);
		Assert.False(Game.Shows("UI/PauseWindow"));
		Assert.NotEqual(time, Game.Text("UI/HUD/Time"));
		Assert.True(Racing.Track.progress[2] > at);

		// Reset stops the car on the road
		Host.Tap("UI/HUD/Reset");
		// After Reset the speed reads 0 within one frame.
		Host.RunFrames(1);
		Assert.Equal("0", Game.Text("UI/HUD/Speed"));

		// The pause window's Menu leaves the race unfinished
		Game.Tap("UI/MenuButton", 0.5f);
		Game.Tap("UI/PauseWindow/Menu", 2f);
		Assert.Null(Host.Find("Game"));
		Assert.True(Game.Shows("Menu/Main/Play"));
		Assert.False(RaceData.current.isFinished);
		Assert.Equal(1f, Time.timeScale);
		Game.NoErrors();
	}

	[Theory]
	[InlineData(GameMode.Classic, 0, 4)]
	[InlineData(GameMode.Duel, 200, 2)]
	[InlineData(GameMode.Destruction, 0, 4)]
	[InlineData(GameMode.Checkpoints, 0, 1)]
	[InlineData(GameMode.Elimination, 300, 4)]
	public void RaceModeRunsToItsEndAndBackToTheResults(GameMode mode, int entry, int racers)
	{
		// Each mode starts with 1000 gold, and the entry fee is taken when the mode is chosen: 200
		// for Duel, 300 for Elimination and none for the others; racers is the count expected on
		// the track.
		Racing.Menu(mode, 1000);
		Racing.Choose(mode);
		Assert.Equal(1000 - entry, PlayerData.Gold);
		Racing.ToStart();
		Assert.Equal(racers, Racing.Track.racerCount);
		Racing.ToEnd();
		Host.RunFrames(1);
		Assert.Equal(Racing.Outcome(), Game.Text("UI/Finished/Text"));
		Assert.False(Game.Shows("UI/HUD"));
		// After the finish, Escape no longer opens the pause window.
		Host.PressEscape();
		Assert.False(Game.Shows("UI/PauseWindow"));
		Assert.All(Racing.Race.racerResults, r => Assert.True(r.IsSet()));
		// Written as mode != Classic || ..., the lap check applies to Classic alone.
		Assert.True(mode != GameMode.Classic || Racing.Track.GetLap(0) >= 2, "a classic race ends on the player's last lap");
		Game.Tap("UI/Finished/Menu", 2f);
		Assert.True(Game.Shows("Menu/Results"));
		// For checkpoints, the results show the player's checkpoint count as its status and 6 as
		// the gold tier.
		if (mode == GameMode.Checkpoints)
			Assert.Equal(Racing.Race.racerResults[0].otherGoalCount + " 6", Game.Text("Menu/Results/Racer0/Status") + " " + Game.Text("Menu/Results/GoalTiers/Gold"));
		Game.NoErrors();
	}
}
