/*
 * Checks the player-data rules behind the menu by direct calls, with no taps: spending and its
 * shortage events, experience levels, car unlocks by level, upgrade and repair timers, map goal
 * rewards and trophies, and the reloading of saved values. Each test starts the menu with chosen
 * resources through MenuGame.Start and then calls PlayerData, CarData, MapData and the achievement
 * manager. The Achievement helper looks an achievement up by its id.
 */
using EventExtensions;
using UnityEngine;
using Xunit;

public class MenuRuleTests : MenuTestBase
{
	/// <summary>
	/// Returns null when no achievement carries the id, as Array.Find does.
	/// </summary>
	static Achievement Achievement(AchievementID id)
	{
		return System.Array.Find(DataManager.Instance.achievementManager.achievements, a => a.id == id);
	}

	[Fact]
	public void SpendingTakesAllOfAPriceOrNothingAndReportsWhatIsShort()
	{
		MenuGame.Start(gold: 100, vip: 1);
		int goldShort = 0, vipShort = 0;
		// The counters record how often each shortage event fires, and the handlers are removed at
		// the end so later tests don't add to them.
		EventDelegate onGold = () => goldShort++, onVip = () => vipShort++;
		PlayerData.InsufficientGoldEvent += onGold;
		PlayerData.InsufficientVipEvent += onVip;
		// Price(50, 2) has enough gold but too little VIP: nothing is taken from either, and only
		// the VIP event fires.
		Assert.False(PlayerData.TrySpendingResources(new Price(50, 2)));
		Assert.Equal(100, PlayerData.Gold);
		Assert.Equal(1, PlayerData.Vip);
		Assert.Equal(0, goldShort);
		Assert.Equal(1, vipShort);
		// CanSpendResources also raises the events: asking for 101 gold against 100 fires the gold
		// event without spending.
		Assert.False(PlayerData.CanSpendResources(101, 1));
		Assert.Equal(1, goldShort);
		Assert.True(PlayerData.CanSpendResources(new Price(100, 1)));
		// The exact balance can be spent: 100 gold and 1 VIP bring both to zero.
		Assert.True(PlayerData.TrySpendingResources(new Price(100, 1)));
		Assert.Equal(0, PlayerData.Gold + PlayerData.Vip);
		// With no gold left, spending one gold fails and fires the gold event a second time.
		Assert.False(PlayerData.TrySpendingGold(1));
		Assert.Equal(2, goldShort);
		PlayerData.InsufficientGoldEvent -= onGold;
		PlayerData.InsufficientVipEvent -= onVip;
	}

	[Fact]
	public void ExperienceRaisesSeveralLevelsByTheirThresholds()
	{
		MenuGame.Start();
		// 99 points out of the first level's 100 keep level 0, with progress 0.99.
		PlayerData.AddExp(99);
		Assert.Equal(0, PlayerData.Level);
		Assert.Equal(0.99f, PlayerData.LevelProgress, 3);
		// 251 more makes 350 in all, the sum of the first three thresholds, so one call raises
		// three levels and leaves 0 XP; level 3 then needs 200.
		PlayerData.AddExp(251);
		Assert.Equal(3, PlayerData.Level);
		Assert.Equal(0, PlayerData.Xp);
		Assert.Equal(200, PlayerData.NextLevelXP());
	}

	[Fact]
	public void LevelUnlocksCarsForSaleOrOwnedByTheirBuyCost()
	{
		MenuGame.Start();
		// 850 points pass the 550 needed for level 4 (350 plus 200) and end at level 5.
		PlayerData.AddExp(850);
		Assert.Equal(5, PlayerData.Level);
		// Reaching the level unlocks car 1 but leaves it for sale, while car 2 becomes owned, is
		// marked new and becomes LastChosen, which completes OwnedCars1.
		Assert.True(MenuGame.Car(1).IsUnlocked);
		Assert.False(MenuGame.Car(1).IsOwned);
		Assert.True(MenuGame.Car(2).IsOwned);
		Assert.True(MenuGame.Car(2).isNew);
		Assert.Same(MenuGame.Car(2), DataManager.Instance.carDataManager.LastChosen);
		Assert.True(Achievement(AchievementID.OwnedCars1).completed);
		Assert.False(MenuGame.Car(0).CanAutoUnlock(99));
	}

	[Fact]
	public void UpgradeAndRepairTimersFinishOnlyWhenDue()
	{
		MenuGame.Start();
		CarData car = MenuGame.Car(0);
		// Starting the tanks upgrade sets a delay of about five; the range 4 to 5 allows for time
		// passing between the start and the read.
		car.nitroData.tanks.StartUpgrade();
		Assert.InRange(car.LongestUpgradeDelay, 4, 5);
		// Hitpoints are clamped to the maximum of 100, and at full hitpoints no repair is offered.
		car.RemainingPlayerHitpoints = 500;
		Assert.Equal(100, car.RemainingPlayerHitpoints);
		Assert.False(car.CanRepair());
		// At zero hitpoints the car gets a repair delay of about 60, which costs 1500 gold to
		// repair or 2 VIP to skip; GetShorterDelay still returns the upgrade's delay, the shorter
		// of the two.
		car.RemainingPlayerHitpoints = 0;
		Assert.True(car.HasRepairDelay());
		Assert.InRange(car.RepairDelay, 59, 60);
		Assert.Equal(1500, car.GetRepairPrice().Gold);
		Assert.Equal(2, car.GetRepairSkipPrice().Vip);
		Assert.InRange(car.GetShorterDelay(), 4, 5);
		// Refresh(true) before either delay has run out completes neither: the tank level stays 0
		// and the repair delay remains.
		car.Refresh(true);
		Assert.Equal(0, car.nitroData.tanks.currLevel);
		Assert.True(car.HasRepairDelay());
		// FinishRepair restores full hitpoints at once and leaves the upgrade's delay as the
		// shorter remaining one.
		car.FinishRepair();
		Assert.Equal(100, car.RemainingPlayerHitpoints);
		Assert.InRange(car.GetShorterDelay(), 4, 5);
	}

	[Fact]
	public void GoalStepsPayOnceAndGiveTheTrophyOfTheBestStep()
	{
		MenuGame.Start();
		MapData checkpoints = MenuGame.Map(GameMode.Checkpoints, "1");
		// After CompleteGoal(4) the map reads Silver and 67 percent; step 5 then pays nothing,
		// while step 6 still pays 300 gold.
		Assert.Equal(300, checkpoints.GetGoalReward(4).Gold);
		checkpoints.CompleteGoal(4);
		Assert.Equal(GoalTrophy.Silver, checkpoints.goal.GetTrophy());
		Assert.Equal(67, checkpoints.CompletionPercent);
		Assert.True(checkpoints.GetGoalReward(5).IsEmpty());
		Assert.Equal(300, checkpoints.GetGoalReward(6).Gold);
		MapData duel = MenuGame.Map(GameMode.Duel, "1");
		// In a duel step 2 pays nothing, and completing step 1 alone gives the gold trophy, which
		// CheckForTrophies turns into GoldTrophies1.
		Assert.True(duel.GetGoalReward(2).IsEmpty());
		duel.CompleteGoal(1);
		Assert.True(duel.IsGoldTrophyAcquired());
		DataManager.Instance.achievementManager.CheckForTrophies();
		Assert.True(Achievement(AchievementID.GoldTrophies1).completed);
	}

	[Fact]
	public void SavedPlayerCarsProgressAndAchievementsReadBack()
	{
		// Everything changed from here on is set before the restart below, so the loads afterwards
		// have it to read back.
		MenuGame.Start(exp: 150, gold: 1234, vip: 7);
		PlayerData.SetPremium();
		CarDataManager cars = DataManager.Instance.carDataManager;
		CarData car = cars[1];
		car.Unlock();
		car.Buy();
		car.CycleColorForward();
		car.dtData.maxSpeed.StartUpgrade();
		car.RemainingPlayerHitpoints = 60;
		cars.LastChosen = car;
		GameModeData mode = MenuGame.Map(GameMode.Destruction, "1").parent;
		mode.maps[1].Unlock();
		mode.maps[0].CompleteGoal(2);
		mode.maps[0].StartCooldown();
		DataManager.Instance.achievementManager.IncrementNoDamageRaces();
		DataManager.Instance.achievementManager.MarkRewardsClaimed();

		// The restart and the overwrites below put each value back to something other than what
		// was set, so only the Load calls can bring the first values back.
		Host.Start("Menu", Application.persistentDataPath);
		PlayerData.Reset();
		car.isOwned = false;
		car.playerColorIndex = 0;
		car.dtData.maxSpeed.Load("0|0");
		cars.ChooseNext();
		mode.maps[1].isUnlocked = false;
		mode.maps[0].ClearCooldown();
		mode.maps[0].goal.steps[1].completed = false;
		Achievement(AchievementID.RacesWithoutDamage1).completed = Achievement(AchievementID.RacesWithoutDamage1).rewardClaimed = false;

		PlayerData.Load();
		cars.LoadAll();
		mode.Load();
		DataManager.Instance.achievementManager.Init();
		// Starting at 150 XP gives level 1 with 50 XP left over the first threshold of 100, and
		// gold and VIP read back as they started.
		Assert.Equal(new[] { 1234, 7, 1, 50 }, new[] { PlayerData.Gold, PlayerData.Vip, PlayerData.Level, PlayerData.Xp });
		Assert.True(PlayerData.IsPremium());
		Assert.True(car.IsOwned);
		Assert.Same(car, cars.LastChosen);
		// CycleColorForward had moved the colour to index 1, and the reload restores that index
		// over the 0 written before it.
		Assert.Equal(1, car.playerColorIndex);
		Assert.Equal(60, car.RemainingPlayerHitpoints);
		Assert.True(car.dtData.maxSpeed.IsUpgrading());
		Assert.True(car.HasUpgradeDelay());
		Assert.True(mode.maps[1].isUnlocked);
		Assert.True(mode.maps[0].HasCooldown);
		Assert.Equal(GoalTrophy.Silver, mode.maps[0].goal.GetTrophy());
		Assert.True(Achievement(AchievementID.RacesWithoutDamage1).completed);
		Assert.True(Achievement(AchievementID.RacesWithoutDamage1).rewardClaimed);
	}
}
