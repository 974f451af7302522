/*
 * Uses a perk on click when the cooldown is over and charges remain or the perk is infinite. A use
 * spends one charge unless infinite, calls Use and restarts the cooldown. Otherwise the cooldown
 * click sound plays.
 */
using UnityEngine;
using UnityEngine.UI;

public class PerkButton : MonoBehaviour {

	public AudioClip cooldownClickSound;
	public Text amountText;
	public Perk perk;
	public Image cooldownImage;
	public Image iconImage;

	float cooldownTime;

	public void LoadPerk(Perk perk) {
		this.perk = perk;
		amountText.text = perk.infinite ? string.Empty : ("x" + perk.amount);       
	}

	void Update() {
		if (cooldownTime > 0) {
			cooldownTime -= Time.deltaTime;
			// Draws the remaining fraction: a 4 s cooldown with 1 s left fills 0.25.
			cooldownImage.fillAmount = cooldownTime / perk.cooldownTime;
		}
	}
	
	public void Click() {
		if (perk) {
			if (cooldownTime <= 0 && (perk.infinite || perk.amount > 0)) {
				if (!perk.infinite) {
					perk.amount--;
					amountText.text = "x" + perk.amount;
				}
				perk.Use();
				cooldownTime = perk.cooldownTime;
			} else {
				Sound.Play(cooldownClickSound, .5f);
			}
		}
	}
}
