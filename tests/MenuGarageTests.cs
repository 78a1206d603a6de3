/*
 * Drives the garage and car details screens, where cars are unlocked, bought, resprayed, upgraded
 * and repaired with the gold and VIP each test starts with. Each test checks the shown texts and
 * the CarData and PlayerData behind them. Every purchase here except the respray is confirmed with
 * the Ok button of the shared spend popup. Upgrade and repair timers count real time, so one test
 * sleeps the thread past a stored end time, and several accept a range of remaining seconds.
 */
using UnityEngine;
using Xunit;

public class MenuGarageTests : MenuTestBase
{
	const string Details = "Menu/CarDetails/", Price = "Menu/CarDetails/Buttons/Price/", Ok = MenuGame.Spend + "/Ok";

	[Fact]
	public void GarageUnlocksBuysRespraysAndBrowsesCars()
	{
		// Champion's unlock takes all 6 VIP. All 7000 gold is gone once the Racer is unlocked and
		// then bought for 5000.
		MenuGame.Start(gold: 7000, vip: 6);
		MenuGame.Tap("Menu/Main/Garage");
		Assert.Equal("Owned", Game.Text("Menu/Garage/List/GarageCarDisplay(Clone)/Status"));
		Assert.Equal("Locked", Game.Text("Menu/Garage/List/GarageCarDisplay(Clone)[2]/Status"));
		// Row [1] opens the Racer, which is not owned, so no Play button or new-car badge shows.
		MenuGame.Tap("Menu/Garage/List/GarageCarDisplay(Clone)[1]/Name");
		Assert.False(Game.Shows(Details + "Buttons/Play"));
		Assert.False(Game.Shows(Details + "NewCar"));
		MenuGame.Tap(Details + "CarPick/Next");
		Assert.Equal("Champion", Game.Text(Details + "CarPick/Name"));
		Assert.Equal("6", Game.Text(Price + "Amount"));
		// Champion becomes owned in a single VIP unlock, and it shows the new-car text.
		MenuGame.Tap(Details + "Buttons/Unlock");
		MenuGame.Tap(Ok);
		Assert.True(MenuGame.Car(2).IsOwned);
		Assert.Equal(0, PlayerData.Vip);
		Assert.True(Game.Shows(Details + "NewCar/Text"));
		Assert.False(Game.Shows(Details + "Buttons/Price"));
		MenuGame.Tap(Details + "Rotator");
		MenuGame.Tap(Details + "Buttons/Upgrades");
		// Inside the upgrades window, Next wraps from Champion to Rookie and back again.
		MenuGame.Tap(Details + "CarPick/Next");
		Assert.Equal("Rookie", Game.Text(Details + "CarPick/Name"));
		MenuGame.Tap(Details + "CarPick/Next");
		Assert.Equal("Champion", Game.Text(Details + "CarPick/Name"));
		MenuGame.Tap("Menu/Upgrades/Close");
		MenuGame.Tap(Details + "CarPick/Prev");
		Assert.Equal("Racer", Game.Text(Details + "CarPick/Name"));
		Assert.Equal("Unlock for:", Game.Text(Price + "Label"));
		Assert.Equal("2", Game.Text(Details + "Stats/Lock/Level"));
		// The Racer, locked to level 2, needs two steps, an unlock and then a purchase, each
		// confirmed in the popup.
		MenuGame.Tap(Details + "Buttons/Unlock");
		MenuGame.Tap(Ok);
		Assert.Equal("Buy for:", Game.Text(Price + "Label"));
		Assert.Equal("5000", Game.Text(Price + "Amount"));
		MenuGame.Tap(Details + "Buttons/Buy");
		MenuGame.Tap(Ok);
		Assert.Equal(0, PlayerData.Gold);
		Assert.True(MenuGame.Car(1).IsOwned);
		// Respray moves car 1 from colour 0, which Reset set, to colour 1. The showcase model Car2
		// takes that menu colour at once.
		MenuGame.Tap(Details + "Buttons/Respray");
		Assert.Equal(1, MenuGame.Car(1).playerColorIndex);
		Assert.Equal(MenuGame.Car(1).menuColors[1], Host.Find("Menu/Showcase/Rotator/Car2").GetComponent<MenuCar>().materialsWithColor[0].color);
		Host.PressEscape();
		Host.RunSeconds(1f);
		Host.PressEscape();
		Host.RunSeconds(1f);
		Assert.Equal("Owned", Game.Text("Menu/Garage/List/GarageCarDisplay(Clone)[1]/Status"));
		MenuGame.Tap("Menu/Garage/List/GarageCarDisplay(Clone)[2]/Name");
		Assert.Equal("Champion", Game.Text(Details + "CarPick/Name"));
		// Next after the last listed car wraps to Rookie.
		MenuGame.Tap(Details + "CarPick/Next");
		Assert.Equal("Rookie", Game.Text(Details + "CarPick/Name"));
		Game.NoErrors();
	}

	[Fact]
	public void UpgradeTakesGoldAndTimeSkipTakesVipAndTheTopLevelShowsMax()
	{
		// Both balances end at 0, so the 1200 gold pays two MaxSpeed upgrades, 400 and then the
		// 800 left. The 24 VIP pays two skips of 12.
		MenuGame.Start(gold: 1200, vip: 24);
		MenuGame.Tap("Menu/Main/Garage");
		MenuGame.Tap("Menu/Garage/List/GarageCarDisplay(Clone)/Name");
		MenuGame.Tap(Details + "Buttons/Upgrades");
		string stat = "Menu/Upgrades/MaxSpeed/";
		Assert.Equal("400", Game.Text(stat + "Price"));
		Assert.Equal("0:05", Game.Text(stat + "Time"));
		MenuGame.Tap(stat + "Button");
		Assert.Equal("UPGRADE", Game.Text(Ok));
		MenuGame.Tap(Ok);
		Assert.Equal(800, PlayerData.Gold);
		Assert.Equal("Skip", Game.Text(stat + "Button"));
		Assert.Equal("12", Game.Text(stat + "Price"));
		// The 5 s timer may tick during the settle after the tap, hence the range.
		Assert.Matches("^0:0[1-5]$", Game.Text(stat + "Time"));
		Assert.True(MenuGame.Car(0).HasUpgradeDelay());
		MenuGame.Tap(stat + "Button");
		MenuGame.Tap(Ok);
		Assert.Equal(12, PlayerData.Vip);
		Assert.Equal("105", Game.Text(stat + "Current"));
		Assert.Equal("0:10", Game.Text(stat + "Time"));
		// The second upgrade starts a 10 s timer. The details screen reports it while the window
		// is closed, and reopening offers the skip that reaches the top level.
		MenuGame.Tap(stat + "Button");
		MenuGame.Tap(Ok);
		MenuGame.Tap("Menu/Upgrades/Close");
		Assert.Matches("^Upgrading: \\d+s$", Game.Text(Details + "Stats/Lock/Time"));
		MenuGame.Tap(Details + "Buttons/Upgrades");
		MenuGame.Tap(stat + "Button");
		MenuGame.Tap(Ok);
		Assert.Equal(0, PlayerData.Gold + PlayerData.Vip);
		Assert.Equal("110", Game.Text(stat + "Current"));
		Assert.Equal("Max", Game.Text(stat + "Next"));
		Assert.False(Game.Shows(stat + "Button"));
		Assert.False(Game.Shows(stat + "Price"));
		Game.NoErrors();
	}

	[Fact]
	public void LastUpgradeFinishingOnItsTimerInTheOpenWindowTopsUpHitPointsAndCompletesMechanic()
	{
		MenuGame.Start();
		CarData car = MenuGame.Car(0);
		// Upgradables load as "2|0". Hit points then load with an end time in DateTime ticks two
		// seconds ahead, so their upgrade is running when the window opens.
		foreach (DataProperty p in car.upgradables.Values) p.Load("2|0");
		System.DateTime end = System.DateTime.Now.AddSeconds(2);
		car.hitPoints.Load("1|" + end.Ticks);
		car.SetPlayerHPToMax();
		MenuGame.Tap("Menu/Main/Garage");
		MenuGame.Tap("Menu/Garage/List/GarageCarDisplay(Clone)/Name");
		MenuGame.Tap(Details + "Buttons/Upgrades");
		Assert.Equal("Skip", Game.Text("Menu/Upgrades/HitPoints/Button"));
		// The end time is on the real clock, so the thread sleeps past it with a 50 ms margin
		// before frames run. The open window then finishes the upgrade and tops the car up to 150.
		System.Threading.Thread.Sleep(end - System.DateTime.Now + System.TimeSpan.FromMilliseconds(50));
		Host.RunSeconds(2f);
		Assert.Equal("150/150", Game.Text("Menu/Upgrades/HitPoints/Current"));
		Assert.Equal(150, car.RemainingPlayerHitpoints);
		Assert.True(DataManager.Instance.achievementManager.achievements[10].completed);
		Game.NoErrors();
	}

	[Fact]
	public void DamagedCarRepairsForGoldAndTimeOrSkipsWithVip()
	{
		MenuGame.Start(gold: 750, vip: 1);
		// Halving the car's 100 hit points leads the details to offer a repair for 750 gold and 30
		// seconds.
		MenuGame.Car(0).RemainingPlayerHitpoints = 50;
		MenuGame.Tap("Menu/Main/Garage");
		MenuGame.Tap("Menu/Garage/List/GarageCarDisplay(Clone)/Name");
		Assert.Equal("50/100", Game.Text(Details + "Stats/HitPoints"));
		Assert.Equal("Repair for:", Game.Text(Price + "Label"));
		Assert.Equal("750", Game.Text(Price + "Amount"));
		Assert.Equal("30s", Game.Text(Price + "Time"));
		MenuGame.Tap(Details + "Buttons/Repair");
		Assert.Equal("REPAIR", Game.Text(Ok));
		MenuGame.Tap(Ok);
		// The repair lock counts down from 30 s, so 10 to 30 seconds pass the regex. The price row
		// switches to the 1 VIP skip.
		Assert.Matches("^Repairing: [12][0-9]s$|^Repairing: 30s$", Game.Text(Details + "Stats/Lock/Time"));
		Assert.Equal("Skip repair:", Game.Text(Price + "Label"));
		Assert.Equal("1", Game.Text(Price + "Amount"));
		Assert.True(Game.Shows(Details + "Buttons/Skip"));
		MenuGame.Tap(Details + "Buttons/Skip");
		MenuGame.Tap(Ok);
		Assert.Equal(0, PlayerData.Vip);
		Assert.Equal("100/100", Game.Text(Details + "Stats/HitPoints"));
		Assert.False(Game.Shows(Details + "Buttons/Skip"));
		Assert.False(Game.Shows(Details + "Buttons/Price"));
		// Skipping refills the car but does not return the 750 gold paid for the repair.
		Assert.Equal(0, PlayerData.Gold);
		Game.NoErrors();
	}
}
