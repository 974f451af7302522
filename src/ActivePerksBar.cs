/*
 * Shows a button for each perk in the scene that is unlocked, not passive and flagged to show in
 * the bar. LoadPerks first reloads every existing button with its own perk, then scans the scene
 * and adds the qualifying perks. AddPerk clones the template button, resets its transform under
 * the bar and records the perk and button in two lists, so a perk already listed is skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivePerksBar : MonoBehaviour {

    public PerkButton perkButton;
    List<PerkButton> buttons = new List<PerkButton>();
    List<Perk> perks = new List<Perk>();

    public void LoadPerks()
    {
        foreach (PerkButton button in buttons)
            button.LoadPerk(button.perk);

        Perk[] foundedPerks = FindObjectsOfType<Perk>();
        foreach(Perk perk in foundedPerks)
        {
            if(perk.unlocked && !perk.passive && perk.showInTheBar)
                AddPerk(perk);
        }
    }

    void Awake () {
        // The template stays hidden so that only its clones appear in the bar.
        perkButton.gameObject.SetActive(false);
    }

    public void AddPerk(Perk perk)
    {
        if (perks.Contains(perk))
            return;

        PerkButton button = Instantiate(perkButton);
        button.transform.SetParent(transform);
        button.transform.localScale = Vector3.one;
        button.transform.localPosition = Vector3.zero;
        button.transform.localRotation = Quaternion.identity;

        button.iconImage.sprite = perk.icon;
        button.gameObject.SetActive(true);
        button.LoadPerk(perk);

        perks.Add(perk);
        buttons.Add(button);


    }
	
}
