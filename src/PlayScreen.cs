/*
 * The in-game screen: it reloads both perk bars whenever shown, and pauses time before opening the
 * upgrade screen.
 */
using UnityEngine;

public class PlayScreen : Screen 
{
	public PassivePerksBar passivePerksBar;
	public ActivePerksBar activePerksBar;

	protected override void OnShow()
	{
		base.OnShow();

		passivePerksBar.LoadPerks();
		activePerksBar.LoadPerks();
	}

	public void ShowUpgrades()
	{
		Time.timeScale = 0;

		UI.Instance.upgradeScreen.Show();
	}
}
