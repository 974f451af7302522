/*
 * The upgrade screen redraws the shop, perk tiles and gun stats on wake and each time it is shown;
 * GoBack resumes time and shows the play screen.
 */
using UnityEngine;

public class UpgradeScreen : Screen 
{
	public ShopPanel shop;
	public PerkPanel perkPanel;
	public GunStatsPanel gunStats;

	public void GoBack()
	{
		Time.timeScale = 1;

		UI.Instance.playScreen.Show();
	}

	protected override void OnAwake()
	{
		base.OnAwake();

		shop.UpdatePerks();
		perkPanel.UpdatePerks();
		gunStats.LoadUpgrades();
	}

	protected override void OnShow()
	{
		base.OnShow();

		shop.UpdatePerks();
		perkPanel.UpdatePerks();
		gunStats.LoadUpgrades();
	}
}
