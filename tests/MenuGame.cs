using System;
using UnityEngine;

/// <summary>Base of the menu tests: leaves no race, offline state or changed options to the next test.</summary>
public abstract class MenuTestBase : IDisposable
{
	public void Dispose()
	{
		RaceData.current = null;
		Host.SetConnected(true);
		Options.Reset();
		PlayerData.Reset();
	}
}

/// <summary>Starts the menu on a fresh game: what earlier tests left in the game's statics is put back
/// to the DataManager prefab's start values through the game's own public members.</summary>
public static class MenuGame
{
	public static void Start(int exp = 0, int gold = 0, int vip = 0)
	{
		Begin(exp, gold, vip);
		Host.RunSeconds(2f);
	}

	/// <summary>Back in the menu from a race of the first map of the mode, the player at this place
	/// (the results GameController writes into RaceData.current).</summary>
	public static RaceData Race(GameMode mode, int place)
	{
		Begin();
		RaceData race = RaceData.current = new RaceData(Map(mode, "1"), new RacePlayerData("Player", Car(0).GetCurrentParams()));
		// The player is always racer 0, and each other position takes the next AI. With place 1:
		// position 0 is AI 1 in 60s, position 1 the player in 61s, position 2 AI 2 in 62s.
		for (int i = 0, ai = 1; i < race.RacerCount; i++) race.SetResult(i == place ? 0 : ai++, i, 60f + i);
		race.GoldAcquiredByPlayer = 50;
		race.SetFinished();
		Host.RunSeconds(2f);
		return race;
	}

	static void Begin(int exp = 0, int gold = 0, int vip = 0)
	{
		RaceData.current = null;
		Host.SetConnected(true);
		string folder = Game.NewDataFolder();
		// The first start loads DataManager so its statics can be reset. The second start, on the
		// same folder, rebuilds the menu from the reset data.
		Host.Start("Menu", folder);
		Reset();
		PlayerData.Reset();
		PlayerData.AddExp(exp);
		PlayerData.DebugClear();
		PlayerData.AddGold(gold);
		PlayerData.AddVip(vip);
		foreach (Achievement a in DataManager.Instance.achievementManager.achievements)
			a.completed = a.rewardClaimed = false;
		Host.Start("Menu", folder);
	}

	static void Reset()
	{
		GameObject prefab = (GameObject)Resources.Load("Prefabs/DataManager");
		CarDataManager cars = DataManager.Instance.carDataManager;
		// Prefab cars are paired with the manager's cars by index, so both must keep the same
		// order.
		CarData[] start = prefab.GetComponentsInChildren<CarData>(true);
		for (int i = 0; i < cars.Count; i++)
		{
			CarData car = cars[i];
			car.isOwned = start[i].isOwned;
			car.isUnlocked = start[i].isUnlocked;
			car.isNew = false;
			car.playerColorIndex = 0;
			// Level 0 and a zero time, in the same "level|time" text the tests load elsewhere.
			foreach (DataProperty p in car.upgradables.Values) p.Load("0|0");
			car.FinishRepair();
			car.SetPlayerHPToMax();
		}
		cars.LastChosen = cars[0];
		GameModeData[] modes = prefab.GetComponentsInChildren<GameModeData>(true);
		ChapterData chapter = DataManager.Instance.chapterDataManager[0];
		for (int i = 0; i < chapter.ModeCount; i++)
		{
			GameModeData mode = chapter.gameModes[i];
			mode.isUnlocked = modes[i].isUnlocked;
			mode.isNew = false;
			for (int m = 0; m < mode.MapCount; m++)
			{
				MapData map = mode.maps[m];
				// Modes and maps are paired by index with the prefab's, as the cars are.
				map.isUnlocked = modes[i].maps[m].isUnlocked;
				map.ClearCooldown();
				foreach (Goal.GoalStep step in map.goal.steps) step.completed = false;
				map.goal.CalcPercent();
			}
			mode.CalcPercent();
		}
	}

	/// <summary>Taps what the player sees (a hidden object can't be tapped).</summary>
	public static void Tap(string path)
	{
		// Fails with the whole visible screen in the message, so a missing path is easy to trace.
		Xunit.Assert.True(Game.Shows(path), path + " is not shown:\n" + Game.Screen);
		Game.Tap(path);
	}

	public static MapData Map(GameMode mode, string id)
	{
		return DataManager.Instance.chapterDataManager[0].GetGameMode(mode).GetMap(id);
	}

	public static CarData Car(int index)
	{
		return DataManager.Instance.carDataManager[index];
	}

	public const string Modes = "Menu/Modes/Anchor/List/ModeDisplay(Clone)";
	public const string Maps = "Menu/Maps/Anchor/List/MapDisplay(Clone)";
	public const string Spend = "PopupSpend(Clone)";
	public const string Popup = "Popup(Clone)";
}
