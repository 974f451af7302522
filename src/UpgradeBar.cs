/*
 * Shows one upgrade's name, level fill and next price, and buys the next level when the resource
 * covers its price, saving it and redrawing the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeBar : MonoBehaviour 
{
	public AudioClip insufficentFundsSound;
	public AudioClip upgradeSound;
	public GameObject buyPanel;
	public GameObject fullUpgradeIcon;
	public Image bar;
	public Text nameText;
	public Text price;
	public int maxAmount;

	private Upgrade upgrade;

	public void DoUpgrade()
	{
		if (upgrade.resource() >= upgrade.prices[upgrade.index])
        {
			upgrade.charge(upgrade.prices[upgrade.index]);

			upgrade.index++;
			upgrade.Save();

			Sound.Play(upgradeSound, 1);

			Load(upgrade);
		}
		else
		{
			upgrade.onCantUpgrade();

			Sound.Play(insufficentFundsSound, 1);
		}
	}

	public void Load(Upgrade upgrade)
	{
		this.upgrade = upgrade;
		upgrade.Load();

		nameText.text = upgrade.name;
		// Fill counts levels from one; with maxAmount 10 and index 2 it reads 3/10.
		bar.fillAmount = (upgrade.index +1f) / maxAmount;
		// The buy panel hides at index maxAmount - 1, the last level, and the full icon shows
		// instead.
		buyPanel.SetActive(upgrade.index < maxAmount -1);
		fullUpgradeIcon.SetActive(!buyPanel.activeSelf);
		if (buyPanel.activeSelf)
			price.text = upgrade.prices[upgrade.index].ToString();
	}
}
