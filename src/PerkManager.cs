/*
 * Gives one access point to four perk objects; Gun checks autoReload.unlocked when the magazine is
 * empty.
 */
using UnityEngine;

public class PerkManager : Singleton<PerkManager> {
	public GoldDigger goldDigger;
	public FreezingBullets freezingBullet;
	public AutoReloadPerk autoReload;
	public GrenadePerk grenade;
}
