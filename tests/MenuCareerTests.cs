/*
 * Plays the menu's career as a player would. Each test starts a fresh menu or a finished race
 * through MenuGame, taps only objects that are visible, reads their TextMesh texts, and checks
 * PlayerData and the map, mode, car and achievement data behind them. MenuTestBase clears the
 * race, connection, options and player after each test. Parallel runs are off for the assembly, so
 * the tests use the game's statics one at a time. Game.NoErrors fails on any message passed to
 * Debug.LogError.
 */
using UnityEngine;
using Xunit;

public class MenuCareerTests : MenuTestBase
{
	const string Modes = MenuGame.Modes, Maps = MenuGame.Maps;

	[Fact]
	public void InfoBarAnimatesChangesAndOpensTheShop()
	{
		MenuGame.Start();
		Assert.Equal("0", Game.Text("Menu/InfoBar/Gold"));
		PlayerData.AddGold(1000);
		PlayerData.AddVip(5);
		PlayerData.AddExp(150);
		// Half a second after the gains, the gold shown must lie strictly between 0 and 1000, so
		// the bar counts up rather than jumping. Spaces are stripped before parsing because the
		// bar groups thousands with a space, as "1 000" shows.
		Host.RunSeconds(0.5f);
		int gold = int.Parse(Game.Text("Menu/InfoBar/Gold").Replace(" ", ""));
		Assert.InRange(gold, 1, 999);
		Host.RunSeconds(1f);
		Assert.Equal("1 000", Game.Text("Menu/InfoBar/Gold"));
		Assert.Equal("5", Game.Text("Menu/InfoBar/Vip"));
		Assert.Equal("2", Game.Text("Menu/InfoBar/Level"));
		Assert.Equal(0.4f, Host.Find("Menu/InfoBar/Xp/Bar").transform.localScale.x, 3);
		MenuGame.Tap("Menu/InfoBar/Shop");
		Assert.True(Game.Shows("Menu/Shop/GoldPack1"));
		// Opening the shop from the info bar hides the bar's own shop button.
		Assert.False(Game.Shows("Menu/InfoBar/Shop"));
		Game.NoErrors();
	}

	[Fact]
	public void CareerLeadsFromChapterToTheRace()
	{
		MenuGame.Start();
		MenuGame.Tap("Menu/Main/Play");
		MenuGame.Tap("Menu/Modes/Chapters");
		Assert.Equal("Chapter 1", Game.Text("Menu/Chapters/List/Chapter1/Name"));
		MenuGame.Tap("Menu/Chapters/List/Chapter1");
		Assert.Equal("Classic", Game.Text(Modes + "/Name"));
		MenuGame.Tap(Modes + "/Name");
		Assert.Equal("Green Valley", Game.Text(Maps + "/Name"));
		MenuGame.Tap(Maps + "/Name");
		Assert.Equal("Rookie", Game.Text("Menu/CarDetails/CarPick/Name"));
		MenuGame.Tap("Menu/CarDetails/Buttons/Play");
		// The race loader, a cloned root, names the chosen map while loading. Five seconds later
		// the menu root is destroyed and the race HUD is shown.
		Assert.Equal("Green Valley", Game.Text("RaceLoader(Clone)/Top/MapName"));
		Host.RunSeconds(5f);
		Assert.Null(Host.Find("Menu"));
		Assert.True(Game.Shows("UI/HUD/Lap"));
		// Same checks that the race holds the very MapData of Classic map 1, not an equal copy.
		Assert.Same(MenuGame.Map(GameMode.Classic, "1"), RaceData.current.map);
		Game.NoErrors();
	}

	[Fact]
	public void ModeShowsItsLevelLockAndUnlocksForItsPrice()
	{
		MenuGame.Start(gold: 1000);
		MenuGame.Tap("Menu/Main/Play");
		// At level 1 the third mode row shows both its price and a level-2 lock, yet tapping it
		// still offers the purchase. So the lock does not block buying.
		Assert.Equal("1000", Game.Text(Modes + "[2]/Price/Amount"));
		Assert.Equal("2", Game.Text(Modes + "[2]/ModeLock(Clone)/Level"));
		MenuGame.Tap(Modes + "[2]/Name");
		Assert.Equal("1000", Game.Text(MenuGame.Spend + "/Price/First"));
		MenuGame.Tap(MenuGame.Spend + "/Ok");
		Assert.Equal(0, PlayerData.Gold);
		Assert.Equal("0%", Game.Text(Modes + "[2]/Status/Percent"));
		// With the gold now spent, the next mode is refused with the funds popup. Closing the
		// popup destroys the clone rather than hiding it, and the Checkpoints mode stays locked.
		MenuGame.Tap(Modes + "[3]/Name");
		Assert.Equal("You don't have enough\nfunds", Game.Text(MenuGame.Popup + "/Body"));
		MenuGame.Tap(MenuGame.Popup + "/Close");
		Assert.Null(Host.Find(MenuGame.Popup));
		Assert.False(MenuGame.Map(GameMode.Checkpoints, "1").parent.isUnlocked);
		Game.NoErrors();
	}

	[Fact]
	public void MapUnlockCooldownSkipAndCostToPlay()
	{
		MenuGame.Start(vip: 1);
		// The cooldown is set on the data before the menu opens, so the first map row shows it
		// from the start. The player has 1 VIP and no gold.
		MenuGame.Map(GameMode.Classic, "1").StartCooldown();
		MenuGame.Tap("Menu/Main/Play");
		MenuGame.Tap(Modes + "/Name");
		Assert.Equal("1000", Game.Text(Maps + "[1]/Price"));
		MenuGame.Tap(Maps + "[1]/Name");
		Assert.Equal("You don't have enough\nfunds", Game.Text(MenuGame.Popup + "/Body"));
		MenuGame.Tap(MenuGame.Popup + "/Close");
		// The regex accepts 20 to 30 seconds left, to allow for the time the taps take. While the
		// cooldown runs, the row's price is the VIP skip price.
		Assert.Matches("^(2[0-9]|30)s$", Game.Text(Maps + "/Cooldown"));
		Assert.Equal("1", Game.Text(Maps + "/Price"));
		MenuGame.Tap(Maps + "/Name");
		Assert.Equal("SKIP", Game.Text(MenuGame.Spend + "/Ok"));
		MenuGame.Tap(MenuGame.Spend + "/Ok");
		Assert.Equal(0, PlayerData.Vip);
		Assert.False(Game.Shows(Maps + "/Cooldown"));
		// Reloading the mode from saved data proves the skip was stored, not only shown.
		MenuGame.Map(GameMode.Classic, "1").parent.Load();
		Assert.False(MenuGame.Map(GameMode.Classic, "1").HasCooldown);
		MenuGame.Tap(Maps + "/Name");
		Assert.True(Game.Shows("Menu/CarDetails/Buttons/Play"));
		MenuGame.Tap("Menu/CarDetails/TopBar/Back");
		MenuGame.Tap("Menu/Maps/TopBar/Back");
		MenuGame.Tap(Modes + "[1]/Name");
		// The second mode's first map costs 200 gold to play. With no gold, the popup names the
		// play cost, and the Rewards button stays shown behind it.
		Assert.Equal("200", Game.Text(Maps + "/Price"));
		MenuGame.Tap(Maps + "/Name");
		Assert.Equal("You don't have enough\nfunds to play this map", Game.Text(MenuGame.Popup + "/Body"));
		Assert.True(Game.Shows("Menu/Maps/Rewards"));
		Game.NoErrors();
	}

	[Fact]
	public void RewardsPaneListsTheGoalStepsOfTheModesMaps()
	{
		MenuGame.Start();
		// Completing Duel map 1's first goal step before the menu opens turns that step green in
		// the rewards list, while the next map's first step stays red.
		MenuGame.Map(GameMode.Duel, "1").CompleteGoal(1);
		MenuGame.Tap("Menu/Main/Play");
		MenuGame.Tap(Modes + "[1]/Name");
		MenuGame.Tap("Menu/Maps/Rewards");
		string group = "Menu/Rewards/List/MapRewardGroupDisplay(Clone)";
		Assert.Equal("Sunset Strip", Game.Text(group + "/Name"));
		Assert.Equal("Win the duel", Game.Text(group + "/Step1/Goal"));
		Assert.Equal("500 Gold  1 VIP  100 XP", Game.Text(group + "/Step1/Reward"));
		Assert.False(Game.Shows(group + "/Step2"));
		Assert.Same(SpriteManager.Instance.menuLightGreen, Host.Find(group + "/Step1").GetComponent<SpriteRenderer>().sprite);
		Assert.Same(SpriteManager.Instance.menuLightRed, Host.Find(group + "[1]/Step1").GetComponent<SpriteRenderer>().sprite);
		Assert.Equal("Night Bridge", Game.Text(group + "[1]/Name"));
		MenuGame.Tap("Menu/Rewards/Close");
		Assert.Equal("Sunset Strip", Game.Text(Maps + "/Name"));
		Game.NoErrors();
	}

	[Fact]
	public void ResultsClaimGivesTheRewardTrophyAndCooldownThenTheMaps()
	{
		// With place 1, finishing position 0 goes to AI racer 1 and position 1 goes to the player,
		// with 60 + 1 = 61 seconds, shown as 1:01. The result rows follow finishing positions.
		MapData map = MenuGame.Race(GameMode.Classic, 1).map;
		Assert.Equal("Player", Game.Text("Menu/Results/Racer1/Name"));
		Assert.Equal("2nd", Game.Text("Menu/Results/Racer1/Position"));
		Assert.Equal("1:01", Game.Text("Menu/Results/Racer1/Status"));
		Assert.Equal("AI1", Game.Text("Menu/Results/Racer0/Name"));
		// The 350 shown exceeds the 50 gold the race itself set. Nothing is paid, and the info
		// bar's shop button stays hidden, until Continue.
		Assert.Equal("350", Game.Text("Menu/Results/Reward/Gold"));
		Assert.Equal("0", Game.Text("Menu/Results/Reward/Vip"));
		Assert.Equal("50", Game.Text("Menu/Results/Reward/Exp"));
		Assert.False(Game.Shows("Menu/Results/Congrats"));
		Assert.False(Game.Shows("Menu/InfoBar/Shop"));
		MenuGame.Tap("Menu/Results/Continue");
		Assert.True(Game.Shows("Menu/InfoBar/Shop"));
		Assert.Equal(350, PlayerData.Gold);
		Assert.Equal(50, PlayerData.Xp);
		Assert.Equal(GoalTrophy.Silver, map.goal.GetTrophy());
		Assert.True(map.HasCooldown);
		Assert.True(Game.Shows(Maps + "/Cooldown"));
		Assert.True(DataManager.Instance.achievementManager.achievements[0].completed);
		Assert.False(RatingManager.TryShowing());
		Assert.False(Game.Shows("Menu/LevelUpWindow"));
		MenuGame.Tap("Menu/Maps/TopBar/Back");
		Assert.Equal("34%", Game.Text(Modes + "/Status/Percent"));
		MenuGame.Tap("Menu/Modes/Chapters");
		Assert.Equal("7%", Game.Text("Menu/Chapters/List/Chapter1/Completion"));
		Game.NoErrors();
	}

	[Fact]
	public void EscapeOnTheResultsClaimsLikeContinue()
	{
		MapData map = MenuGame.Race(GameMode.Classic, 1).map;
		// Escape on the results does the same claim as Continue: the same 350 gold and the same
		// map cooldown.
		Host.PressEscape();
		Host.RunSeconds(1f);
		Assert.Equal(350, PlayerData.Gold);
		Assert.True(map.HasCooldown);
	}

	[Fact]
	public void LevelUpWindowShowsWhenTheClaimRaisesTheLevel()
	{
		MenuGame.Start(exp: 90); // before the career is opened
		DataManager.Instance.achievementManager.achievements[0].completed = true;
		MenuGame.Tap("Menu/Main/Achievements");
		// This claim opens the level-up window too. Closing it first lets the race results start
		// without it.
		MenuGame.Tap("Menu/Achievements/Claim");
		MenuGame.Tap("Menu/LevelUpWindow/Close");
		Assert.False(Game.Shows("Menu/LevelUpWindow"));
		Game.NoErrors();

		MenuGame.Race(GameMode.Classic, 0);
		// A first place shows the congratulations, and this claim raises the level to 2, as both
		// the window and the info bar show.
		Assert.True(Game.Shows("Menu/Results/Congrats"));
		MenuGame.Tap("Menu/Results/Continue");
		Assert.True(Game.Shows("Menu/LevelUpWindow"));
		Assert.True(DataManager.Instance.achievementManager.achievements[5].completed);
		Assert.Equal("2", Game.Text("Menu/LevelUpWindow/Level"));
		Assert.Equal("2", Game.Text("Menu/InfoBar/Level"));
		Assert.Equal("1000", Game.Text(Modes + "[2]/Price/Amount"));
		// Escape closes the level-up window as its Close button does.
		Host.PressEscape();
		Host.RunSeconds(1f);
		Assert.False(Game.Shows("Menu/LevelUpWindow"));
		// Once the window is gone, the third mode row shows a 0% status. Car 1, whose garage lock
		// names level 2, is unlocked without a purchase.
		Assert.Equal("0%", Game.Text(Modes + "[2]/Status/Percent"));
		Assert.True(MenuGame.Car(1).IsUnlocked);
		PlayerData.AddGold(1); // a later change without a new level shows no window
		Host.RunFrames(1);
		Assert.False(Game.Shows("Menu/LevelUpWindow"));
		Game.NoErrors();
	}
}
