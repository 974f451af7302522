/*
 * Drives the start screen through the Play helpers. Start opens the run at wave 1 with a full
 * magazine and full lives. G returns to the start screen with time stopped. Exit and Escape each
 * raise Application.quitting once, and the coins are saved.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsTheRunAndGGoesBackToTheStartScreen()
	{
		Play.NewGame();
		Assert.True(UI.Instance.startScreen.gameObject.activeSelf);

		Play.Click("Start");
		Play.Wait(0.1f);
		Assert.True(UI.Instance.playScreen.gameObject.activeSelf);
		Assert.False(UI.Instance.startScreen.gameObject.activeSelf);
		Assert.Equal("第 1波", Play.Text("Wave"));
		Assert.Equal("20/20", Play.Text("Ammo"));
		Assert.Equal(Player.Instance.lifeBar.maxLives, Player.Instance.lifeBar.lives);

		Play.Key(KeyCode.G);
		Assert.True(UI.Instance.startScreen.gameObject.activeSelf);
		Assert.False(UI.Instance.playScreen.gameObject.activeSelf);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void ExitAndEscapeQuitAndSave()
	{
		// The counter records each quit request, and the handler is unhooked so later tests do not
		// count into it.
		int quits = 0;
		System.Action quit = () => quits++;
		Application.quitting += quit;
		Play.NewGame();
		Play.Click("Exit");
		Assert.Equal(1, quits);
		Assert.True(PlayerPrefs.HasKey("coins"));

		Play.Key(KeyCode.Escape);
		Application.quitting -= quit;
		Assert.Equal(2, quits);
	}
}
