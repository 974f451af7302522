/*
 * Shows one perk's name, prices, minimum level and icon, and switches on one of three state
 * objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class PerkTile : MonoBehaviour
{
	public Perk perk;

	public Text nameText;
	public Text coinPriceText;
	public Text skillPriceText;
	public Text minLevelText;
	public Image iconImage;

	public GameObject availableState;
	public GameObject unavailableState;
	public GameObject unlockedState;

	public void LoadPerk(Perk perk)
	{
		nameText.text = perk.ChineseName;
		coinPriceText.text = perk.coinPrice.ToString();
		skillPriceText.text = perk.skillPointPrice.ToString();
		minLevelText.text = "等级 " + perk.minLevel;
		iconImage.sprite = perk.icon;
		// Just one state shows: unlocked, else available once the level is reached, else
		// unavailable.
		availableState.SetActive(!perk.unlocked && perk.IsAvailable());
		unavailableState.SetActive(!perk.unlocked && !availableState.activeSelf);
		unlockedState.SetActive(perk.unlocked);
		this.perk = perk;
	}

	public void TryToUnlock()
	{
		// Redraws only after a successful purchase; a failure leaves the tile as it was.
		if (perk.Purchase())
			LoadPerk(perk);
	}
}
