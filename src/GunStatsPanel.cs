/*
 * Builds six gun upgrades, each with ten values, one per level, and a setter that writes the
 * chosen value into the player's gun stats. All six share the same prices array and pay in coins:
 * charge subtracts the price, resource reports the coin amount, and onCantUpgrade pops the coin
 * display. Load is called on each upgrade before the array is returned.
 */
using UnityEngine;

public class GunStatsPanel : UpgradePanel {

	/// <summary>
	/// Ten prices, one for each of the ten values in every upgrade.
	/// </summary>
	public int[] prices = new int[] { 25, 50, 100, 150, 250, 500, 750, 2500, 5000, 10000 };

	public override Upgrade[] GetUpgrades () {
		Upgrade[] upgrades = new Upgrade[] {
			new Upgrade {
				// Values fall from 0.15 to 0.035 because Gun treats fireRate as the minimum gap
				// between shots, so lower means faster.
				name = "射速",
				values = new float[] { .15f, .13f, .11f, .09f, .08f, .07f, .06f, .05f, .04f, .035f },
				setter = fr => Singleton<Player> .Instance.gun.stats.fireRate = fr
			},
			new Upgrade() {
				name = "子弹伤害",
				values = new float[] { 1, 1.2f, 1.4f, 1.8f, 2f, 2.5f, 3f, 3.5f, 5, 10 },
				setter = fr => Singleton<Player>.Instance.gun.stats.damage = fr
			},
			new Upgrade() {
				name = "装弹速度",
				values = new float[] { 2.3f, 2.2f, 2.1f, 1.7f, 1.5f, 1.4f, 1.3f, 1.2f, 1.1f, .8f },
				setter =  fr => Singleton<Player>.Instance.gun.stats.reloadTime = fr
			},
			new Upgrade() {
				name = "子弹容量",
				values = new float[] { 20, 25, 30, 35, 50, 80, 100, 200, 500, 1000 },
				setter = fr => Singleton<Player>.Instance.gun.stats.magCapacity = (int)fr
			},
			new Upgrade() {
				name = "目标速度",
				values = new float[] { 4.5f, 5, 5.5f, 6, 6.5f, 7, 7.5f, 8, 8.5f, 9 },
				setter = fr => Singleton<Player>.Instance.gun.stats.aimSpeed = fr
			},
			new Upgrade() {
				name = "爆头率",
				values = new float[] { .25f, .3f, .4f, .5f, .6f, .65f, .7f, .8f, .9f, 1.0f },
				setter = fr => Singleton<Player>.Instance.gun.stats.headShotAim = fr
			}
		};
		foreach (Upgrade up in upgrades) {
			up.prices = prices;
			up.charge = price => Singleton<CoinManager>.Instance.amount -= price;
			up.onCantUpgrade = () => Singleton<CoinManager>.Instance.PopUpCoin();
			up.resource = () => Singleton<CoinManager>.Instance.amount;
			up.Load();
		}
		return upgrades;
	}
}
