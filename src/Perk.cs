/*
 * Base class for perks: it holds price, level gate and display data, and keeps the unlocked flag
 * and amount in PlayerPrefs under keys built from perkName. Use plays the activation sound, then
 * calls the virtual OnPerkUsed that subclasses override. Purchase checks, in order, already
 * unlocked, the level, then both coin and skill-point costs, charging both only when both are
 * affordable.
 */
using UnityEngine;

public class Perk : MonoBehaviour
{
	public bool infinite;
	public AudioClip activationSound;
	public bool passive;
	public bool showInTheBar;
	public AudioClip unlockSound;
	public AudioClip insufficentFundsSound;
	public AudioClip unavailableSound;
	public int coinPrice;
	public int skillPointPrice;
	public Sprite icon;
	public string perkName;
	public bool unlocked;

	public string ChineseName;

	public int amount = 1;
	public float cooldownTime = 1f;
	public int itemPrice = 10;
	public int minLevel = 1;

	void Start()
	{
		Load();
	}

	public void Use()
	{
		Sound.Play(activationSound, 1);
		OnPerkUsed();
	}

	public bool IsAvailable()
	{
		return Level.Instance.level >= minLevel;
	}

	public bool Purchase()
	{
		// An already unlocked perk returns false with no sound.
		if (unlocked) return false;

		if (IsAvailable())
		{
			if (CanAfford())
			{
				CoinManager.Instance.amount -= coinPrice;
				Level.Instance.skillPoints -= skillPointPrice;
				unlocked = true;
				Save();
				Load();

				Sound.Play(unlockSound, 1);

				return true;
			}
			else
			{
				Sound.Play(insufficentFundsSound, 1);

				// Each shortfall is signalled on its own, so both icons pop when both resources
				// are short.
				if (CoinManager.Instance.amount < coinPrice)
					CoinManager.Instance.PopUpCoin();

				if (Level.Instance.skillPoints < skillPointPrice)
					Level.Instance.PopSkillIcon();
			}
		}
		else
		{
			Level.Instance.AnimateBar();

			Sound.Play(unavailableSound, 1);
		}

		return false;
	}

	public bool CanAfford()
	{
		return CoinManager.Instance.amount >= coinPrice && Level.Instance.skillPoints >= skillPointPrice;
	}

	public virtual void OnPerkUsed()
	{
		// clear
	}


	// PERSISTING 

	private void Load()
	{
		unlocked = PlayerPrefs.GetInt(perkName + "_perk") > 0;
		// Amount falls back to 1 when nothing was saved.
		amount = PlayerPrefs.GetInt(perkName + "_perkAmount", 1);
	}

	private void Save()
	{
		PlayerPrefs.SetInt(perkName + "_perk", unlocked ? 1 : 0);
		PlayerPrefs.SetInt(perkName + "_perkAmount", amount);
	}

	private void OnApplicationQuit()
	{
		Save();
	}
}
