/*
 * Lists passive perks as icons, each a copy of the perkIcon template parented here with the perk's
 * sprite. LoadPerks scans the scene's Perks for unlocked, passive ones flagged showInTheBar.
 * AddPerk skips perks already listed, so repeated loads add no duplicates.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PassivePerksBar : MonoBehaviour {

	public Image perkIcon;

	List<Image> icons = new List<Image>();
	List<Perk> perks = new List<Perk>();

	public void LoadPerks() {
		Perk[] perks = FindObjectsOfType<Perk>();
		foreach (Perk p in perks) {
			if (p.unlocked && p.passive && p.showInTheBar) {
				AddPerk(p);
			}
		}
	}

	void Awake () {
		// The template stays hidden; only its copies are shown.
		perkIcon.gameObject.SetActive(false);
	}

	public void AddPerk (Perk perk) {
		if (perks.Contains(perk)) {
			return;
		}
		Image g = Instantiate(perkIcon);
		g.transform.SetParent(transform);
		g.transform.localScale = Vector3.one;
		g.transform.localPosition = Vector3.zero;
		g.transform.localRotation = Quaternion.identity;
		g.sprite = perk.icon;
		g.gameObject.SetActive(true);
		perks.Add(perk);
	}
}
