/*
 * Plays whole games to check the perks: each test starts a game with saved perk counts, lands a
 * zombie, then clicks perk buttons and waits, checking button text and cooldown, time scale,
 * zombie death and thrown limbs, and for the passive perks slowed zombies, reloading and the
 * gold-digger chest's coins.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PerkTests
{
	static PerkButton Button(string perkName)
	{
		return Object.FindObjectsOfType<PerkButton>().Single(b => b.perk.perkName == perkName);
	}

	/// <summary>
	/// Saved values come as key and value pairs; auto fire is turned off so the gun only shoots on
	/// a click, and the zombie that Waiting.Landed returns is the test's target.
	/// </summary>
	static Zombie StartAndLand(params object[] saved)
	{
		Play.NewGame(saved);
		Player.Instance.gun.stats.autoFire = false;
		Play.Click("Start");
		return Waiting.Landed();
	}

	[Fact]
	public void AGrenadeButtonCountsCoolsDownAndBlowsUpTheTarget()
	{
		Zombie zombie = StartAndLand("grenade_perk", 1, "grenade_perkAmount", 2);
		// A speed of 0 keeps the zombie in place, so the grenade is expected to land within 5
		// units of it.
		zombie.agent.speed = 0;
		Assert.True(Waiting.Until(() => Player.Instance.currentTarget == zombie, 2));
		PerkButton button = Button("grenade");
		Assert.Equal("x2", button.amountText.text);
		Play.Click("Perk", button);
		Assert.Equal("x1", button.amountText.text);
		Play.Wait(0.1f);
		// Right after use the cooldown fill is near 1, and a click during cooldown leaves the
		// count at x1.
		Assert.InRange(button.cooldownImage.fillAmount, 0.9f, 1f);
		Play.Click("Perk", button);
		Assert.Equal("x1", button.amountText.text);

		Grenade grenade = PerkManager.Instance.grenade.grenade;
		Play.Wait(1.6f);
		Assert.InRange(Vector3.Distance(grenade.transform.position, zombie.transform.position), 0, 5);
		Assert.False(zombie.dead);
		Play.Wait(1.4f);
		Assert.False(grenade.gameObject.activeSelf);
		Assert.True(zombie.dead);
		// A limb whose joint has a free x motion has been torn off, and damaging it is expected to
		// leave its lives unchanged.
		Limb ripped = zombie.limbs.First(l => l.GetComponent<ConfigurableJoint>()?.xMotion == ConfigurableJointMotion.Free);
		float lives = ripped.lives;
		ripped.Damage(1, ripped.center.position);
		Assert.Equal(lives, ripped.lives);
		Play.Click("Perk", button);
		// After 3.1 seconds the cooldown fill is expected to be 0, so this click spends the last
		// use, leaving x0.
		Play.Wait(3.1f);
		Assert.Equal(0, button.cooldownImage.fillAmount);
		Play.Click("Perk", button);
		Assert.Equal("x0", button.amountText.text);
		Assert.Equal(0, button.perk.amount);
	}

	[Fact]
	public void TheLaserSweepsAFullTurnInSlowMotionAndKillsWhatItTouches()
	{
		Zombie zombie = StartAndLand("laser_perk", 1);
		Transform gun = Player.Instance.gun.transform;
		// The gun is tilted to -10 degrees so the test can see the laser bring its x angle back to
		// about 0.
		gun.rotation = Quaternion.Euler(-10, 0, 0);
		Play.Click("Perk", Button("laser"));
		Assert.False(Player.Instance.aimController.canAim);
		Assert.True(Waiting.Until(() => Time.timeScale < 0.4f, 2));
		Assert.InRange(Mathf.DeltaAngle(0, gun.eulerAngles.x), -1, 1);
		Assert.True(PerkManager.Instance.GetComponentInChildren<Laser>().laserTransform.gameObject.activeSelf);
		Assert.True(Waiting.Until(() => Player.Instance.aimController.canAim, 12));
		Assert.True(zombie.dead);
		Assert.Equal(1, Time.timeScale);
		Assert.False(PerkManager.Instance.GetComponentInChildren<Laser>().laserTransform.gameObject.activeSelf);
	}

	[Fact]
	public void FusRuDaKillsAllAroundThrowsThemOutAndSlowsTime()
	{
		Zombie zombie = StartAndLand("fusRuDa_perk", 1);
		// Waits up to 20 seconds for the zombie to come within 18 units of the origin.
		Assert.True(Waiting.Until(() => zombie.transform.position.magnitude < 18, 20));
		Play.Click("Perk", Button("fusRuDa"));
		Assert.True(zombie.dead);
		// Every limb is expected to fly off at speed 15, and a positive dot product with the
		// zombie's position means away from the origin.
		Assert.All(zombie.limbs, l => Assert.Equal(15, l.body.velocity.magnitude, 2));
		Assert.True(Vector3.Dot(zombie.limbs[0].body.velocity, zombie.transform.position) > 0);
		Play.Wait(0.5f);
		Assert.InRange(Time.timeScale, 0.3f, 0.4f);
		Play.Wait(4);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void PassivePerksReloadFreezeAndDigGold()
	{
		Zombie zombie = StartAndLand("autoReload_perk", 1, "freezingBullets_perk", 1, "goldDigger_perk", 1);
		Assert.Equal(new[] { "自动装弹", "冰冻子弹", "淘金者" }, UI.Instance.playScreen.passivePerksBar.GetComponentsInChildren<UnityEngine.UI.Image>().Select(i => i.sprite.name));
		Bullet bullet = Player.Instance.gun.bulletPool.Pick();
		((IBulletHit)zombie.limbs[0]).OnBulletHit(bullet);
		// Freezing bullets are expected to halve the speed from 3 to 1.5, and 3.1 seconds later it
		// is back to 3.
		Assert.Equal(1.5f, zombie.agent.speed);
		Play.Wait(3.1f);
		Assert.Equal(3, zombie.agent.speed);

		// Twenty-one shots 0.2 seconds apart are expected to leave the gun reloading.
		for (int i = 0; i <= 20; i++)
		{
			Play.Click("Shoot");
			Play.Wait(0.2f);
		}
		Assert.True(Player.Instance.gun.reloading);

		Player.Instance.Die();
		foreach (Zombie z in ZombieManager.Instance.activeZombies)
			z.agent.speed = 0;
		int coins = CoinManager.Instance.amount, kills = 0;
		Chest chest = PerkManager.Instance.goldDigger.chest;
		// After the player dies and all zombies stop, the zombie is resurrected and killed until
		// the chest starts animating, at most 2000 times.
		for (; !chest.animating && kills < 2000; kills++)
		{
			zombie.Ressurect();
			zombie.Kill();
		}
		Assert.InRange(kills, 1, 1999);
		Play.Wait(12);
		Assert.False(chest.gameObject.activeSelf);
		// Each kill's 5 coin (while the pool of 100 lasts), then the chest's 25 coins of 1 to 10.
		Assert.InRange(CoinManager.Instance.amount - coins - 5 * Mathf.Min(kills, 100), 25, 250);
	}
}
