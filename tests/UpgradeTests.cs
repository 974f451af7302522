/*
 * Exercises the upgrade screen over seeded saved progress. Each test starts a new game with the
 * given PlayerPrefs, starts a run and opens Upgrades, then clicks buttons found by name, scoped to
 * a bar or tile where needed. The checks cover pausing and panel switching, gun upgrades paid in
 * coins, life upgrades paid in skill points, perk unlocks gated by level, and the shop, including
 * the pulse shown when coins or skill points fall short.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class UpgradeTests
{
	/// <summary>
	/// Takes name/value pairs for Play.NewGame, so the saved state is in place before the scene is
	/// built.
	/// </summary>
	static void OpenUpgrades(params object[] saved)
	{
		Play.NewGame(saved);
		Play.Click("Start");
		Play.Click("Upgrades");
	}

	static UpgradeBar Bar(string name)
	{
		// Bars are found by their displayed name, which must be unique among UpgradeBar objects or
		// Single throws.
		return Object.FindObjectsOfType<UpgradeBar>().Single(b => b.nameText.text == name);
	}

	static PerkTile Tile(string perkName)
	{
		return Object.FindObjectsOfType<PerkTile>().Single(t => t.perk.perkName == perkName);
	}

	[Fact]
	public void UpgradesPausesAndShowsOnePanelAtATime()
	{
		OpenUpgrades();
		Assert.Equal(0, Time.timeScale);
		Assert.False(UI.Instance.playScreen.gameObject.activeSelf);
		UpgradeScreen screen = UI.Instance.upgradeScreen;
		Assert.True(screen.gunStats.gameObject.activeInHierarchy);
		Play.Click("Perks");
		Assert.True(screen.perkPanel.gameObject.activeInHierarchy);
		Assert.False(screen.gunStats.gameObject.activeInHierarchy);
		Assert.False(screen.shop.gameObject.activeInHierarchy);
		Play.Click("Back");
		Assert.Equal(1, Time.timeScale);
		Assert.True(UI.Instance.playScreen.gameObject.activeSelf);
	}

	[Fact]
	public void GunUpgradesChargeCoinsSetTheStatAndAreSaved()
	{
		OpenUpgrades("coins", 100, "爆头率_upgrade", 9);
		GunStats stats = Player.Instance.gun.stats;
		UpgradeBar fireRate = Bar("射速");
		Play.Click("Upgrade", fireRate);
		Play.Click("Upgrade", fireRate);
		// Two fire-rate upgrades take 75 of the 100 saved coins, leaving 25, and fill the bar to
		// 0.3.
		Assert.Equal(25, CoinManager.Instance.amount);
		Assert.Equal(0.3f, fireRate.bar.fillAmount, 3);
		Assert.Equal("100", fireRate.price.text);
		Assert.Equal(0.11f, stats.fireRate);
		Assert.Equal(2, PlayerPrefs.GetInt("射速_upgrade"));

		// At 25 coins the next price of 100 is out of reach, so the amount is unchanged and the
		// coin image scales up.
		Play.Click("Upgrade", fireRate);
		Assert.Equal(25, CoinManager.Instance.amount);
		Assert.True(CoinManager.Instance.coinImage.localScale.x > 1);

		Play.Click("Upgrade", Bar("子弹容量"));
		Assert.Equal(25, stats.magCapacity);
		// Saved at 9, this stat is already full: its buy panel is hidden and the full icon is
		// shown.
		UpgradeBar full = Bar("爆头率");
		Assert.Equal(1f, stats.headShotAim);
		Assert.Equal(1f, full.bar.fillAmount);
		Assert.False(full.buyPanel.activeSelf);
		Assert.True(full.fullUpgradeIcon.activeSelf);
		Play.Click("Back");
		// The magazine upgrade to 25 carries into the next run after a return to the start screen.
		Play.Key(KeyCode.G);
		Play.Click("Start");
		Assert.Equal("25/25", Play.Text("Ammo"));

	}

	[Fact]
	public void MoreLivesCostSkillPointsAndLastIntoTheNextRun()
	{
		OpenUpgrades("skillPoints", 1);
		Play.Click("Skills");
		Play.Wait(0.1f);
		Play.Click("Upgrade", Bar("强化生命"));
		Assert.Equal(0, Level.Instance.skillPoints);
		Assert.Equal(3, Player.Instance.lifeBar.maxLives);
		Assert.Equal(1, PlayerPrefs.GetInt("强化生命_upgrade"));
		Play.Click("Upgrade", Bar("强化生命"));
		Assert.True(Level.Instance.skillEndPos.localScale.x > 1);

		Play.Click("Back");
		Play.Key(KeyCode.G);
		Play.Click("Start");
		Assert.Equal(3, Player.Instance.lifeBar.lives);
	}

	[Fact]
	public void UnlockingTakesCoinsAndSkillPointsAtTheLevel()
	{
		OpenUpgrades("coins", 120, "level", 2, "skillPoints", 1);
		Play.Click("Perks");
		PerkTile grenade = Tile("grenade");
		Assert.Equal("手雷", grenade.nameText.text);
		Assert.Equal("等级 2", grenade.minLevelText.text);
		Assert.False(Tile("laser").availableState.activeSelf);
		Assert.True(Tile("laser").unavailableState.activeSelf);
		Play.Click("Unlock", grenade);
		Assert.True(grenade.unlockedState.activeSelf);
		Assert.False(grenade.availableState.activeSelf);
		// The grenade unlock costs 100 coins and one skill point, turning 120 coins and 1 point
		// into 20 and 0.
		Assert.Equal(20, CoinManager.Instance.amount);
		Assert.Equal(0, Level.Instance.skillPoints);
		Assert.Equal(1, PlayerPrefs.GetInt("grenade_perk"));

		// A perk above the saved level cannot be bought, so Purchase returns false.
		Assert.False(Tile("laser").perk.Purchase());
		Play.Wait(0.1f);
		Assert.NotEqual(1f, Level.Instance.transform.localScale.x);
		// With 20 coins and no skill points left, autoReload stays locked, and both the coin and
		// the skill indicators scale up.
		Play.Click("Unlock", Tile("autoReload"));
		Assert.True(CoinManager.Instance.coinImage.localScale.x > 1);
		Assert.True(Level.Instance.skillEndPos.localScale.x > 1);
		Assert.False(Tile("autoReload").perk.unlocked);
	}

	[Fact]
	public void TheShopSellsEachUnlockedItemOnce()
	{
		OpenUpgrades();
		Play.Click("Shop");
		Assert.True(UI.Instance.upgradeScreen.shop.emptyTitle.activeSelf);

		OpenUpgrades("coins", 120, "grenade_perk", 1);
		Play.Click("Shop");
		// Leaving and reopening the shop must not add a second tile, which Single below checks.
		Play.Click("Perks");
		Play.Click("Shop");
		ShopTile tile = Object.FindObjectsOfType<ShopTile>().Single();
		Assert.False(UI.Instance.upgradeScreen.shop.emptyTitle.activeSelf);
		Assert.Equal("x1", tile.amountText.text);
		// Two buys take 100 of the 120 coins and move the count from x1 to x3. The third buy is
		// refused at 20 coins.
		Play.Click("Buy", tile);
		Play.Click("Buy", tile);
		Assert.Equal("x3", tile.amountText.text);
		Assert.Equal(20, CoinManager.Instance.amount);
		Play.Click("Buy", tile);
		Assert.Equal(3, tile.perk.amount);
		Assert.True(CoinManager.Instance.coinImage.localScale.x > 1);
	}
}
