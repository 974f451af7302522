/*
 * Supplies one skill-point upgrade for maximum lives, with ten levels at one point each, tying its
 * charge, failure pop-up and balance to the level's skill points.
 */
using UnityEngine;

public class SkillsUpgradePanel : UpgradePanel 
{
	public override Upgrade[] GetUpgrades()
	{
		var upgrades = new Upgrade[]
		{
			new Upgrade()
			{
				name = "强化生命",
				prices = new[] {1,1,1,1,1,1,1,1,1,1},
				values = new float[] 
				{1, 3, 9, 12, 15, 18, 21, 24, 30, 46},
				setter = v => Player.Instance.lifeBar.SetMaxLives((int)v),
			},
		};

		foreach (var upg in upgrades)
		{
			upg.charge = price => Level.Instance.skillPoints -= price;
			upg.onCantUpgrade = () => Level.Instance.PopSkillIcon();
			upg.resource = () => Level.Instance.skillPoints;
		}

		return upgrades;
	}
}
