/*
 * Shows a perk's name, owned amount and item price. Buy spends coins to add one to the amount and
 * redraws the tile, or pops the coin icon and plays the short-funds sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTile : MonoBehaviour 
{
	public Perk perk;

	public Text nameText;
	public Text coinPriceText;
	public Text amountText;
	public Image iconImage;
	public AudioClip buySound;
	public AudioClip innsufficentFundsSound;

	public void LoadPerk(Perk perk)
	{
		nameText.text = perk.perkName;
		amountText.text = "x" + perk.amount;
		coinPriceText.text = perk.itemPrice.ToString();
		iconImage.sprite = perk.icon;
		this.perk = perk;
	}

	public void Buy()
	{
		if (CoinManager.Instance.amount >= perk.itemPrice)
		{
			CoinManager.Instance.amount -= perk.itemPrice;
			perk.amount++;

			Sound.Play(buySound, 1);

			LoadPerk(perk);
		}
		else
		{
			CoinManager.Instance.PopUpCoin();
			Sound.Play(innsufficentFundsSound, 1);
		}
	}
}
