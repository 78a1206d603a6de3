using System;
using UnityEngine;
using Xunit;

/// <summary>Reaches races as the program does, with the state a race test needs set through the game's public calls.</summary>
public static class Racing
{
	public static CarDataManager Cars { get { return DataManager.Instance.carDataManager; } }
	public static TrackController Track { get { return TrackController.instance; } }
	public static RaceData Race { get { return RaceData.current; } }

	public static GameModeData Mode(GameMode mode)
	{
		return DataManager.Instance.chapterDataManager[0].GetGameMode(mode);
	}

	/// <summary>The menu with a fresh player, the first car chosen and repaired, the mode unlocked and its first map off cooldown.</summary>
	public static MapData Menu(GameMode mode, int gold = 0)
	{
		// This state is set before the menu starts, so the menu starts from it.
		Cars.LastChosen = Cars[0];
		Cars[0].FinishRepair();
		Cars[0].SetPlayerHPToMax();
		RaceData.current = null;
		Game.StartMenu();
		// Gold is added after the start, which begins with a fresh player.
		PlayerData.AddGold(gold);
		GameModeData data = Mode(mode);
		data.Unlock();
		data.maps[0].ClearCooldown();
		return data.maps[0];
	}

	/// <summary>Main Play, the mode, its first map, then Play on the car details: the race loader shows.</summary>
	public static void Choose(GameMode mode)
	{
		Game.Tap("Menu/Main/Play");
		TapNamed("Menu/Modes/Anchor/List", Mode(mode).GetDisplayName());
		TapNamed("Menu/Maps/Anchor/List", Mode(mode).maps[0].displayName);
		Host.Tap("Menu/CarDetails/Buttons/Play");
	}

	/// <summary>Taps the display of a runtime list whose Name shows the given text.</summary>
	public static void TapNamed(string list, string name)
	{
		foreach (Transform item in Host.Find(list).transform)
		{
			Transform label = item.Find("Name");
			if (label != null && label.GetComponent<TextMesh>().text == name)
			{
				Host.Tap(label.gameObject);
				Host.RunSeconds(1f);
				return;
			}
		}
		throw new ArgumentException("No " + name + " in " + list);
	}

	/// <summary>A race on the mode's first map with these racers (the player first), loaded as the menu's GoRace does; runs to the start.</summary>
	public static MapData Load(GameMode mode, params CarParams[] racers)
	{
		MapData map = Menu(mode);
		var players = new RacePlayerData[racers.Length];
		for (int i = 0; i < racers.Length; i++)
			players[i] = new RacePlayerData(i == 0 ? "Player" : "AI" + i, racers[i]);
		RaceData.current = new RaceData(map, players);
		RaceLoader.LoadCurrentRace();
		ToStart();
		return map;
	}

	/// <summary>A car of the data (0..2) without upgrades, with the given hitpoints and top speed factor.</summary>
	public static CarParams Car(int index, int hitpoints = 100, float speed = 1f)
	{
		CarParams p = Cars[index].GetRandomParams(0);
		p.hitpoints = hitpoints;
		// Top speed and acceleration scale together, so the factor holds from the start.
		p.dtParams.maxSpeed *= speed;
		p.dtParams.accelPower *= speed;
		return p;
	}

	public static Car Find(int index)
	{
		// Car objects are numbered from 1.
		return Host.Find("Car" + (index + 1) + "(Clone)").GetComponent<Car>();
	}

	/// <summary>How far the racer is to the right of its line on the road (left is negative).</summary>
	public static float Side(int id)
	{
		Transform line = new GameObject("Line").transform;
		// Placed at the racer's progress with offset 0; the dot product with the car's right
		// vector gives the signed distance to the side.
		Track.Place(line, Track.progress[id], 0f);
		return Vector3.Dot(Find(id).transform.position - line.position, Find(id).transform.right);
	}

	public static void RunUntil(Func<bool> done, float seconds = 120f)
	{
		for (int frames = 0; !done(); frames++)
		{
			// Assumes 30 frames a second, so the default 120 s allows 3600 frames.
			Assert.True(frames < seconds * 30, "Timed out");
			Host.RunFrames(1);
		}
	}

	public static void ToStart()
	{
		RunUntil(() => GameController.instance != null && GameController.instance.raceStarted);
	}

	public static void ToEnd()
	{
		RunUntil(RaceData.IsCurrentFinished);
	}

	/// <summary>Keeps racer id stalled on the road (as the AI's own reset does) until the player runs into it.</summary>
	public static void StallUntilCrash(int id)
	{
		Car player = Find(0);
		int hp = player.hitpoints;
		RunUntil(() =>
		{
			// The reset each frame keeps the car still; the loop ends on any change to the
			// player's hitpoints, or fails after 10 s.
			GameController.instance.ResetCar(id);
			return player.hitpoints != hp;
		}, 10f);
	}

	/// <summary>What the finished overlay says for the results in RaceData.</summary>
	public static string Outcome()
	{
		RaceResult mine = Race.racerResults[Race.GetPlayerResultIndex()];
		if (Race.raceType == RaceType.Checkpoints)
			return mine.otherGoalCount + " checkpoints";
		if (mine.destroyed)
			return "Destroyed";
		if (mine.cancelled)
			return "Eliminated";
		// Positions count from 0, ordinals from 1.
		return Helper.IntToOrdinal(Race.GetPlayerResultIndex() + 1) + " place";
	}
}

/// <summary>Leaves no race behind for the next test: no current race, no race loader still loading, speeds in kilometres.</summary>
public abstract class RaceTest : IDisposable
{
	public void Dispose()
	{
		RaceData.current = null;
		// Some tests switch to miles or to tilt, so both are set back here.
		Options.SpeedUnits = SpeedDisplayUnits.KPH;
		Options.SteeringMethod = SteeringMethod.Buttons;
		if (RaceLoader.instance != null)
		{
			// The extra frame lets the hidden loader go before the next test starts.
			RaceLoader.instance.Hide();
			Host.RunFrames(1);
		}
	}
}
