/*
 * Loads races with the listed cars through Racing.Load, the first of them the player, with
 * optional speed or hitpoints, and checks the rules: laps and positions, wrecks in each mode,
 * elimination rounds, the checkpoint timeout, and the results and rewards at the end. Goal steps
 * are loaded as strings of 0 and 1 before a reward is read, because the reward depends on which
 * steps are already earned. Text turns a reward into gold, VIP and XP for comparison.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules the races rest on: laps and positions, wrecks, elimination, checkpoints, results and rewards.</summary>
public class RaceRuleTests : RaceTest
{
	[Fact]
	public void FastestCarTakesTheLeadCountsItsLapsAndWinsTheOthersUnfinished()
	{
		// The player's car runs at speed 3 so it takes the lead, and goal "000" leaves every step
		// unearned for the reward check.
		MapData map = Racing.Load(GameMode.Classic, Racing.Car(0, speed: 3f), Racing.Car(1), Racing.Car(2), Racing.Car(0));
		map.goal.Load("000");
		Assert.Equal("4th", Game.Text("UI/HUD/Position"));
		// When the player reaches lap 1 the HUD shows 2/2, so the lap shown is one more than
		// GetLap returns.
		Racing.RunUntil(() => Racing.Track.GetLap(0) == 1);
		Host.RunFrames(1);
		Assert.Equal("2/2", Game.Text("UI/HUD/Lap"));
		Assert.Equal("1st", Game.Text("UI/HUD/Position"));
		Racing.ToEnd();
		Assert.Equal("1st place", Game.Text("UI/Finished/Text"));

		// The player first with its time, the others cancelled behind in the order they ran
		RaceResult[] results = Racing.Race.racerResults;
		// The player's time lies between 5 and the timer's final value, while the others get the
		// fixed time 99999 and are ordered by progress, furthest first.
		Assert.Equal(0, results[0].racerID);
		Assert.InRange(results[0].time, 5f, Timer.instance.time);
		for (int i = 1; i < 4; i++)
		{
			Assert.True(results[i].cancelled);
			Assert.Equal(99999f, results[i].time);
			// i < 3 keeps the comparison with the next result inside the four entries.
			if (i < 3)
				Assert.True(Racing.Track.progress[results[i].racerID] >= Racing.Track.progress[results[i + 1].racerID]);
		}

		// First place earns every step of the map's goal not yet earned
		Assert.Equal("600 1 100", Text(Racing.Race.GetTotalReward()));
		// With "000" first place paid 600 gold, 1 VIP and 100 XP; after loading "110", only 100
		// gold and 20 XP remain to be earned.
		map.goal.Load("110");
		Assert.Equal("100 0 20", Text(Racing.Race.GetTotalReward()));
		Game.NoErrors();
	}

	[Fact]
	public void TiltSteersThePlayersCarInPlaceOfTheButtons()
	{
		Racing.Menu(GameMode.Classic);
		// A tilt of 0.5 on x with Tilt steering hides the buttons and, after three seconds, has
		// moved the car more than 1 to the side.
		Host.SetTilt(new Vector3(0.5f, 0, 0));
		Options.SteeringMethod = SteeringMethod.Tilt;
		Racing.Choose(GameMode.Classic);
		Racing.ToStart();
		Assert.False(Game.Shows("UI/Controls/Left") || Game.Shows("UI/Controls/Right"));
		Host.RunSeconds(3f);
		Assert.True(Racing.Side(0) > 1f);
	}

	[Fact]
	public void WreckedCarDrivesOnInAClassicRace()
	{
		// With 5 hitpoints one crash wrecks the player, yet in Classic the race goes on, the car
		// keeps moving and its marker stays on the progress bar.
		Racing.Load(GameMode.Classic, Racing.Car(0, hitpoints: 5), Racing.Car(1));
		Racing.StallUntilCrash(1);
		Assert.Equal(0, Racing.Find(0).hitpoints);
		float at = Racing.Track.progress[0];
		Host.RunSeconds(1f);
		Assert.False(Racing.Race.isFinished);
		Assert.True(Racing.Track.progress[0] > at + 3f);
		Assert.True(Game.Shows("UI/HUD/ProgressBar/M0"));
	}

	[Fact]
	public void WreckedPlayerLosesTheDuelAndItsCarGoesToRepair()
	{
		// In a duel the same wreck ends the race: the player is placed second as destroyed within
		// 1 to 2 seconds, the opponent is first and cancelled, the car's data keeps 0 hitpoints
		// with a repair delay, and no reward is paid.
		Racing.Load(GameMode.Duel, Racing.Car(0, hitpoints: 5), Racing.Car(1));
		Racing.StallUntilCrash(1);
		Host.RunFrames(1);
		Assert.Equal("Destroyed", Game.Text("UI/Finished/Text"));
		RaceResult[] results = Racing.Race.racerResults;
		Assert.Equal(0, results[1].racerID);
		Assert.True(results[1].destroyed);
		Assert.InRange(results[1].time, 1f, 2f);
		Assert.True(results[0].cancelled);
		Assert.True(Racing.Race.playerReceivedAnyDamage);
		Assert.Equal(0, Racing.Cars[0].RemainingPlayerHitpoints);
		Assert.True(Racing.Cars[0].HasRepairDelay());
		Assert.Equal("0 0 0", Text(Racing.Race.GetTotalReward()));
	}

	[Fact]
	public void WreckingTheOpponentWinsTheDuel()
	{
		// Goal "0" is a single unearned step; wrecking the opponent gives first place, a reward of
		// 500 gold, 1 VIP and 100 XP, and the player's remaining hitpoints, between 1 and 99,
		// stored on its car data.
		MapData map = Racing.Load(GameMode.Duel, Racing.Car(0), Racing.Car(1, hitpoints: 5));
		map.goal.Load("0");
		Racing.StallUntilCrash(1);
		Host.RunFrames(1);
		Assert.Equal("1st place", Game.Text("UI/Finished/Text"));
		RaceResult[] results = Racing.Race.racerResults;
		Assert.Equal(new[] { 0, 1 }, new[] { results[0].racerID, results[1].racerID });
		Assert.True(results[1].destroyed);
		int hitpoints = Racing.Find(0).hitpoints;
		Assert.InRange(hitpoints, 1, 99);
		Assert.Equal(hitpoints, Racing.Cars[0].RemainingPlayerHitpoints);
		Assert.True(Racing.Race.playerReceivedAnyDamage);
		Assert.Equal("500 1 100", Text(Racing.Race.GetTotalReward()));
	}

	[Fact]
	public void WreckingTheLastOpponentEndsTheDestruction()
	{
		Racing.Load(GameMode.Destruction, Racing.Car(0), Racing.Car(1, hitpoints: 5));
		Racing.StallUntilCrash(1);
		Host.RunFrames(1);
		Assert.Equal("1st place", Game.Text("UI/Finished/Text"));
		Assert.True(Racing.Race.racerResults[1].destroyed);
	}

	[Fact]
	public void FasterOpponentFinishesTheDuelAheadOfThePlayer()
	{
		// An opponent at speed 1.5 finishes first, so results[0] is car 1 and the player comes
		// second.
		Racing.Load(GameMode.Duel, Racing.Car(0), Racing.Car(1, speed: 1.5f));
		Racing.ToEnd();
		Assert.Equal("2nd place", Game.Text("UI/Finished/Text"));
		Assert.Equal(1, Racing.Race.racerResults[0].racerID);
	}

	[Fact]
	public void EliminationDropsTheLastCarEveryIntervalUntilThePlayerIsAlone()
	{
		// Rounds end at 15, 30 and 45 seconds, and the player runs at speed 3 so that each car
		// dropped is one of the other three.
		Racing.Load(GameMode.Elimination, Racing.Car(0, speed: 3f), Racing.Car(1), Racing.Car(2), Racing.Car(0));
		Assert.False(Game.Shows("UI/HUD/Lap"));
		var dropped = new List<int>();
		for (int round = 1; round <= 3; round++)
		{
			// Half a second before an interval ends, the countdown reads 1.
			Racing.RunUntil(() => Timer.instance.time > 15f * round - 0.5f);
			Assert.Equal("1", Game.Text("UI/HUD/EliminationCountdown"));
			// Each frame the loop finds the undropped opponent furthest behind and stops once the
			// car found on the previous frame has lost its marker; that car is the one recorded as
			// dropped.
			int last = 0;
			Racing.RunUntil(() =>
			{
				if (last != 0 && !Game.Shows("UI/HUD/ProgressBar/M" + last))
					return true;
				last = 0;
				for (int i = 1; i < 4; i++)
					if (!dropped.Contains(i) && (last == 0 || Racing.Track.progress[i] < Racing.Track.progress[last]))
						last = i;
				return false;
			}, 1f);
			dropped.Add(last);
			// After the third round the player is alone and the HUD is gone; before that, markers
			// show only for cars not yet dropped.
			Assert.Equal(round < 3, Game.Shows("UI/HUD"));
			for (int i = 1; i < 4 && round < 3; i++)
				Assert.Equal(!dropped.Contains(i), Game.Shows("UI/HUD/ProgressBar/M" + i));
		}
		Assert.Equal("1st place", Game.Text("UI/Finished/Text"));
		RaceResult[] results = Racing.Race.racerResults;
		// The results list the player first and then the dropped cars in reverse order of
		// dropping, with the player's time at the third interval, 45 seconds.
		Assert.Equal(new[] { 0, dropped[2], dropped[1], dropped[0] }, Array.ConvertAll(results, r => r.racerID));
		Assert.InRange(results[0].time, 44.9f, 45.1f);
		Assert.True(results[3].cancelled);
	}

	[Fact]
	public void CheckpointRaceIsTheCarAloneEndingAtTheTimeoutWithTheCheckpointsPassed()
	{
		MapData map = Racing.Load(GameMode.Checkpoints, Racing.Car(0), Racing.Car(1));
		map.goal.Load("000");
		// A checkpoint race puts only the player on the track, with 16 checkpoints and no position
		// shown.
		Assert.Equal(1, Racing.Track.racerCount);
		Assert.Equal("0/16", Game.Text("UI/HUD/Checkpoints"));
		Assert.False(Game.Shows("UI/HUD/Position"));
		Racing.RunUntil(() => Racing.Track.GetPassedCheckpoints(0) == 2);
		// After two checkpoints, braking holds the car so no more are passed; the countdown reads
		// 19, and the race ends 20 seconds after the second checkpoint.
		float passed = Timer.instance.time;
		Host.Hold("UI/Controls/Swipe", 1.5f, 0.5f); // a swipe down brakes while held
		Assert.Equal("2/16", Game.Text("UI/HUD/Checkpoints"));
		Assert.Equal("19", Game.Text("UI/HUD/CheckpointCountdown"));
		Host.Hold("UI/Controls/Swipe", 19f, 0.5f);
		Racing.ToEnd();
		Assert.InRange(Timer.instance.time - passed, 19.9f, 20.1f);
		Assert.Equal("2 checkpoints", Game.Text("UI/Finished/Text"));
		Assert.Equal(2, Racing.Race.racerResults[0].otherGoalCount);
		Assert.False(Racing.Race.playerReceivedAnyDamage);
		// Two checkpoints with no damage taken earn 100 gold and 20 XP.
		Assert.Equal("100 0 20", Text(Racing.Race.GetTotalReward()));
	}

	/// <summary>
	/// Formats a reward as gold, VIP and XP separated by spaces, for example "600 1 100".
	/// </summary>
	static string Text(Reward reward)
	{
		return reward.Gold + " " + reward.Vip + " " + reward.Exp;
	}
}
