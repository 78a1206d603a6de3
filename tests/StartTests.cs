/*
 * Starts the game from its loader and checks that, after six seconds, the main menu with Play and
 * Garage has replaced it, with no errors.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void LoaderGivesWayToTheMainPane()
	{
		Game.Start("Loader", 0f);
		Assert.NotNull(Host.Find("Loader"));
		Host.RunSeconds(6f);
		Assert.Null(Host.Find("Loader"));
		Assert.True(Game.Shows("Menu/Main/Play"));
		Assert.Contains("Menu/Main/Garage: Garage", Game.Screen);
		Game.NoErrors();
	}
}
