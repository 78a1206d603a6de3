/*
 * Drives the menu scene as a player would, through taps on hierarchy paths and presses on the
 * host, and checks what the screen and the player data show afterwards. Labels are read with
 * Game.Text and visibility with Game.Shows. Host plays the part of the device: tilt, connection,
 * Escape, run time and a restart of the scene on the persistent data folder. Every test ends with
 * Game.NoErrors, so a test passes only if the run also logged no errors.
 */
using UnityEngine;
using Xunit;

public class MenuPlayerTests : MenuTestBase
{
	[Fact]
	public void OptionsChangeAndAreKeptAfterARestart()
	{
		MenuGame.Start();
		// The options are reset before the settings pane opens, so the three labels below show the
		// defaults rather than values kept from an earlier run.
		Options.Reset();
		MenuGame.Tap("Menu/Main/Settings");
		Assert.Equal("Normal", Game.Text("Menu/Options/Camera"));
		Assert.Equal("Buttons", Game.Text("Menu/Options/Steering"));
		Assert.Equal("KMH", Game.Text("Menu/Options/Units"));
		MenuGame.Tap("Menu/Options/Camera");
		// The first tap on Steering is expected to change nothing, because no tilt has been given
		// to Host yet and Buttons stays the only choice.
		MenuGame.Tap("Menu/Options/Steering");
		MenuGame.Tap("Menu/Options/Units");
		Assert.Equal("Immersive", Game.Text("Menu/Options/Camera"));
		Assert.Equal("Buttons", Game.Text("Menu/Options/Steering"));
		Assert.Equal("MPH", Game.Text("Menu/Options/Units"));
		Host.SetTilt(Vector3.zero); // a device that can tilt steers by it, until a start without it
		MenuGame.Tap("Menu/Options/Steering");
		Assert.Equal("Tilt", Game.Text("Menu/Options/Steering"));
		MenuGame.Tap("Menu/Options/TopBar/Back");
		Assert.True(Game.Shows("Menu/Main/Play"));
		// Reset, then Start and Load, act as a restart: the options in memory are cleared first,
		// so the values read after the reload can only come from the saved data.
		Options.Reset();
		Host.Start("Menu", Application.persistentDataPath);
		Options.Load();
		Host.RunSeconds(1f);
		MenuGame.Tap("Menu/Main/Settings");
		Assert.Equal("Immersive", Game.Text("Menu/Options/Camera"));
		Assert.Equal("MPH", Game.Text("Menu/Options/Units"));
		// Tilt was chosen before the restart, yet Steering comes back as Buttons because the
		// restarted host has no tilt.
		Assert.Equal(SteeringMethod.Buttons, Options.SteeringMethod);
		Game.NoErrors();
	}

	[Fact]
	public void GalleryWindowOpensFromTheOptions()
	{
		MenuGame.Start();
		MenuGame.Tap("Menu/Main/Settings");
		MenuGame.Tap("Menu/Options/Gallery");
		Assert.Equal("Gallery", Game.Text("Menu/GalleryWindow/Text"));
		// The window is closed in two ways, first with its Close button and then with Escape after
		// reopening it; Escape must close only the window and leave the options pane showing.
		MenuGame.Tap("Menu/GalleryWindow/Close");
		Assert.False(Game.Shows("Menu/GalleryWindow"));
		MenuGame.Tap("Menu/Options/Gallery");
		Host.PressEscape();
		Host.RunSeconds(1f);
		Assert.False(Game.Shows("Menu/GalleryWindow"));
		Assert.True(Game.Shows("Menu/Options/Gallery"));
		Game.NoErrors();
	}

	[Fact]
	public void ShopGrantsNothingUnpaidNeedsAnAdOrTheInternetAndShowsAPaidPack()
	{
		MenuGame.Start();
		MenuGame.Tap("Menu/Main/Shop");
		// The price is shown, but a tap alone grants nothing: gold stays 0 and no Purchased panel
		// appears until the purchase is completed.
		Assert.Equal("$0.99", Game.Text("Menu/Shop/GoldPack1/Price"));
		MenuGame.Tap("Menu/Shop/GoldPack1");
		Assert.Equal(0, PlayerData.Gold);
		Assert.False(Game.Shows("Menu/Shop/Purchased"));
		MenuGame.Tap("Menu/Shop/VipPack1");
		// With no ad available, the VIP pack shows a popup instead of granting anything, so Vip
		// stays 0.
		Assert.Equal("Unfortunately, we don't have\nan ad for you at the moment", Game.Text(MenuGame.Popup + "/Body"));
		MenuGame.Tap(MenuGame.Popup + "/Ok");
		Assert.Equal(0, PlayerData.Vip);
		// With the connection off, the second VIP pack fails with the Internet message instead of
		// the ad message.
		Host.SetConnected(false);
		MenuGame.Tap("Menu/Shop/VipPack2");
		Assert.Equal("You need to be connected\nto the Internet!", Game.Text(MenuGame.Popup + "/Body"));
		MenuGame.Tap(MenuGame.Popup + "/Close");
		Host.SetConnected(true);
		// Completing gold1 through Unibiller is what grants the pack: after a second of run time
		// it has added 500000 gold and filled the Purchased panel with its name and amount.
		Unibiller.CompletePurchase("gold1");
		Host.RunSeconds(1f);
		Assert.Equal(500000, PlayerData.Gold);
		Assert.Equal("Small Gold Pack", Game.Text("Menu/Shop/Purchased/Name"));
		Assert.Equal("500000", Game.Text("Menu/Shop/Purchased/Amount"));
		// The first Back closes only the Purchased panel, and the second Back leaves the shop for
		// the main pane.
		MenuGame.Tap("Menu/Shop/TopBar/Back");
		Assert.False(Game.Shows("Menu/Shop/Purchased"));
		MenuGame.Tap("Menu/Shop/TopBar/Back");
		Assert.True(Game.Shows("Menu/Main/Play"));
		Assert.True(Game.Shows("Menu/InfoBar/Shop"));
		Game.NoErrors();
	}

	[Fact]
	public void AchievementCompletedByPlayIsListedAndClaimed()
	{
		// The test starts with 6 VIP and no gold, so the 200 gold checked after the claim is the
		// achievement's reward alone.
		MenuGame.Start(vip: 6);
		Material glow = Host.Find("Menu/Main/Achievements").GetComponent<AchievementsButton>().mat;
		// The button material's _Speed is -1 while no reward is waiting and 2 once an achievement
		// is completed but unclaimed; claiming it puts _Speed back to -1.
		Assert.Equal(-1f, glow.GetFloat("_Speed"));
		MenuGame.Tap("Menu/Main/Garage");
		MenuGame.Tap("Menu/Garage/List/GarageCarDisplay(Clone)[2]/Name");
		MenuGame.Tap("Menu/CarDetails/Buttons/Unlock");
		MenuGame.Tap(MenuGame.Spend + "/Ok");
		Assert.Equal(2f, glow.GetFloat("_Speed"));
		// Three Escape presses, each followed by a second of run time, lead back to the main pane,
		// where Achievements can be tapped.
		for (int i = 0; i < 3; i++) { Host.PressEscape(); Host.RunSeconds(1f); }
		MenuGame.Tap("Menu/Main/Achievements");
		// Row 8 of the list is Collector I: an orange Status light means completed but unclaimed,
		// and green means claimed.
		string row = "Menu/Achievements/List/AchievementDisplay(Clone)[8]/";
		Assert.Equal("Collector I", Game.Text(row + "Name"));
		Assert.Equal("200", Game.Text(row + "Gold"));
		Assert.Same(SpriteManager.Instance.menuLightOrange, Host.Find(row + "Status").GetComponent<SpriteRenderer>().sprite);
		// Claim pays 200 gold and 20 XP, turns the light green and then hides itself, since
		// nothing is left to claim.
		MenuGame.Tap("Menu/Achievements/Claim");
		Assert.Equal(200, PlayerData.Gold);
		Assert.Equal(20, PlayerData.Xp);
		Assert.Same(SpriteManager.Instance.menuLightGreen, Host.Find(row + "Status").GetComponent<SpriteRenderer>().sprite);
		Assert.False(Game.Shows("Menu/Achievements/Claim"));
		Assert.Equal(-1f, glow.GetFloat("_Speed"));
		Game.NoErrors();
	}

	[Fact]
	public void BackAndEscapeWalkThePaneStackPopupsAndWindowsThenQuit()
	{
		MenuGame.Start();
		MenuGame.Tap("Menu/Main/Play");
		MenuGame.Tap(MenuGame.Modes + "/Name");
		MenuGame.Tap(MenuGame.Maps + "/Name");
		MenuGame.Tap("Menu/CarDetails/Buttons/Upgrades");
		// Escape closes only the topmost pane: from Upgrades it returns to car details, and the
		// next press leaves car details for the maps pane.
		Host.PressEscape();
		Host.RunSeconds(1f);
		Assert.False(Game.Shows("Menu/Upgrades"));
		Assert.True(Game.Shows("Menu/CarDetails/Buttons/Play"));
		Host.PressEscape();
		Host.RunSeconds(1f);
		MenuGame.Tap("Menu/Maps/TopBar/Back");
		// The second mode opens a popup; Escape closes it and leaves the modes pane with its
		// Chapters showing.
		MenuGame.Tap(MenuGame.Modes + "[2]/Name");
		Host.PressEscape();
		Host.RunSeconds(1f);
		Assert.Null(Host.Find(MenuGame.Popup));
		Assert.True(Game.Shows("Menu/Modes/Chapters"));
		Host.PressEscape();
		Host.RunSeconds(1f);
		Assert.True(Game.Shows("Menu/Main/Play"));
		// On the main pane, Escape opens the exit window instead of quitting, and a second Escape
		// closes it; one frame is enough for each.
		Host.PressEscape();
		Host.RunFrames(1);
		Assert.Equal("Do you want to quit?", Game.Text("Menu/ExitWindow/Text"));
		Host.PressEscape();
		Host.RunFrames(1);
		Assert.False(Game.Shows("Menu/ExitWindow"));
		// Close dismisses the exit window without quitting, and only Quit sets Host.QuitRequested.
		MenuGame.Tap("Menu/Main/Exit");
		MenuGame.Tap("Menu/ExitWindow/Close");
		Assert.False(Game.Shows("Menu/ExitWindow"));
		Assert.False(Host.QuitRequested);
		MenuGame.Tap("Menu/Main/Exit");
		MenuGame.Tap("Menu/ExitWindow/Quit");
		Assert.True(Host.QuitRequested);
		Game.NoErrors();
	}
}
