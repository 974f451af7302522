/*
 * Plays whole runs through the Play and Waiting helpers, advancing fixed frames and reading UI
 * text. The tests cover waves, aiming and shooting, ammo and reload, coin and XP rewards,
 * levelling, zombie attacks on the bait and the player, and pool limits. ClearWave kills zombies
 * as they land, and OpenPortals counts portals that still have capacity. Each test begins with
 * Play.NewGame, which clears saved progress and fixes the random seed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
	static ZombiePortal[] OpenPortals()
	{
		// A portal counts as open only while its capacity is above zero.
		return Object.FindObjectsOfType<ZombiePortal>().Where(p => p.capacity > 0).ToArray();
	}

	/// <summary>
	/// Kills each zombie as it lands until the wave's cleared label shows.
	/// </summary>
	static void ClearWave(int n)
	{
		// On timeout, the message lists the wave text, whether the player is dead, the active
		// zombie count and every portal's capacity.
		Assert.True(Waiting.Until(() =>
		{
			// Only zombies with an enabled agent, that is landed ones, are killed. ToArray takes a
			// snapshot, so the loop does not enumerate the live list while kills run.
			foreach (Zombie z in ZombieManager.Instance.activeZombies.Where(z => z.agent.enabled).ToArray())
				z.Kill();
			return Play.Text("Wave") == "清除第 " + n + " 波";
		}, 60), Play.Text("Wave") + " " + Player.Instance.dead + " " + ZombieManager.Instance.activeZombies.Count + " " + string.Join(",", Object.FindObjectsOfType<ZombiePortal>().Select(p => p.capacity)));
	}

	[Fact]
	public void WavesFollowTheListThenGrowAndRestartFromOne()
	{
		Play.NewGame();
		Play.Click("Start");
		Play.Wait(0.1f);
		// The first wave opens a single portal.
		Assert.Single(OpenPortals());
		Zombie zombie = Waiting.Landed();
		// The zombie's distance from the origin must drop by more than one unit within a second,
		// showing that it walks inward.
		float distance = zombie.transform.position.magnitude;
		Play.Wait(1);
		Assert.True(zombie.transform.position.magnitude < distance - 1);

		// Waves 2 and 3 are the list's {2 portals, 6 zombies} and {3, 10}; 4 and 5 are made from the
		// one before, a portal (up to the four spawn points) and three zombies more.
		int[] portals = { 2, 3, 4, 4 }, zombies = { 6, 10, 13, 16 };
		// Each pass clears a wave. About two seconds later it checks the announcement of the next
		// wave, and two seconds after that the next wave's title.
		for (int wave = 1; wave <= 4; wave++)
		{
			ClearWave(wave);
			Play.Wait(2.1f);
			Assert.Equal("准备迎接第 " + (wave + 1) + " 波", Play.Text("Wave"));
			Play.Wait(2.1f);
			Assert.Equal("第 " + (wave + 1) + "波", Play.Text("Wave"));
			ZombiePortal[] open = OpenPortals();
			Assert.Equal(portals[wave - 1], open.Length);
			// Each open portal holds zombies / portals + 1, with integer division. Wave 3 gives 10
			// / 3 + 1 = 4, and wave 5 gives 16 / 4 + 1 = 5.
			Assert.All(open, p => Assert.Equal(zombies[wave - 1] / portals[wave - 1] + 1, p.capacity));
			// Distinct positions show that no two open portals share a spawn point.
			Assert.Equal(open.Length, open.Select(p => p.transform.position).Distinct().Count());
		}

		// G leaves the run, and starting again resets to wave 1.
		Play.Key(KeyCode.G);
		Play.Click("Start");
		Assert.Equal("第 1波", Play.Text("Wave"));
	}

	[Fact]
	public void TheGunTakesTheNearestZombieAndShootsItDown()
	{
		Play.NewGame();
		Play.Click("Start");
		Zombie zombie = Waiting.Landed();
		// Within two seconds the player targets the landed zombie, and within five the ammo count
		// drops from 20/20.
		Assert.True(Waiting.Until(() => Player.Instance.currentTarget == zombie, 2));
		Assert.True(Waiting.Until(() => Play.Text("Ammo") != "20/20", 5));
		// While firing, the crosshair is wider than the gun's base radius.
		Assert.True(Player.Instance.crosshair.radius > Player.Instance.gun.stats.crossHairRadius);
		Assert.True(Waiting.Until(() => zombie.hp.amount < zombie.hp.maxAmount, 5));
		Assert.True(zombie.hp.bar.localScale.x < 1);
		// Reload is clicked whenever its button shows, so firing goes on until the zombie dies.
		Assert.True(Waiting.Until(() =>
		{
			if (UI.Instance.reloadButton.gameObject.activeSelf)
				Play.Click("Reload");
			return zombie.dead;
		}, 20));
		// At least one limb was hit, and every limb then falls free as a non-kinematic body with
		// no parent.
		Assert.Contains(zombie.limbs, l => l.lives < l.maxLives);
		Assert.All(zombie.limbs, l =>
		{
			Assert.False(l.body.isKinematic);
			Assert.Null(l.transform.parent);
			// A limb has its torn mesh exactly when it has two lives or fewer left.
			Assert.Equal(l.lives <= 2, l.GetComponent<MeshFilter>().sharedMesh.name.EndsWith("(torn)"));
		});
		Play.Wait(5.1f);
		// Five seconds after death, the zombie's object is inactive.
		Assert.False(zombie.gameObject.activeSelf);

		Bullet bullet = Player.Instance.gun.bulletPool.Pick();
		// A bullet fired straight down from (0, 1, -3) is deactivated within 0.1 s and leaves a
		// playing spark.
		bullet.Shoot(Vector3.down * 100, new Vector3(0, 1, -3));
		Play.Wait(0.1f);
		Assert.False(bullet.gameObject.activeSelf);
		Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "Spark(Clone)" && p.isPlaying);
	}

	[Fact]
	public void TheHeadShotChanceSetsHowOftenTheHeadIsAimedAt()
	{
		Play.NewGame();
		AimController aim = Player.Instance.aimController;
		aim.headShotChance = 0.9f;
		// A change of target is counted, and a head aim held steady is counted again every 30
		// frames, so long stretches on the head still weigh in.
		int changes = 0, heads = 0;
		LimbType last = aim.targetLimb;
		for (int i = 0; i < 3000; i++)
		{
			Host.Frame(Play.FrameTime);
			if (aim.targetLimb != last || aim.targetLimb == LimbType.Head && i % 30 == 0)
			{
				changes++;
				heads += aim.targetLimb == LimbType.Head ? 1 : 0;
				last = aim.targetLimb;
			}
		}
		// With a 0.9 chance, the share of counted head aims must fall between 0.8 and 1.
		Assert.InRange(heads / (float)changes, 0.8f, 1f);

		// At chance 1, the very next frame picks the head.
		aim.headShotChance = 1;
		Host.Frame(Play.FrameTime);
		Assert.Equal(LimbType.Head, aim.targetLimb);
	}

	[Fact]
	public void AmmoCountsDownAndReloadRefills()
	{
		Play.NewGame();
		// Without auto fire, only the Shoot button fires, so each click spends one round.
		Player.Instance.gun.stats.autoFire = false;
		Play.Click("Start");
		Play.Wait(0.2f);
		// Twenty clicks count down from 19/20 to 0/20. The reload button stays hidden until a shot
		// is tried on the empty magazine.
		for (int left = 19; left >= 0; left--)
		{
			Play.Click("Shoot");
			Assert.Equal(left + "/20", Play.Text("Ammo"));
			Play.Wait(0.2f);
		}
		Assert.False(UI.Instance.reloadButton.gameObject.activeSelf);
		Play.Click("Shoot");
		Assert.True(UI.Instance.reloadButton.gameObject.activeSelf);

		// Reloading hides the ammo text. The bar is about half full at 1.15 s, and by 2.45 s the
		// magazine is full with the bar and the button hidden.
		Play.Click("Reload");
		Assert.False(UI.Instance.ammoText.gameObject.activeSelf);
		Play.Wait(1.15f);
		Assert.InRange(UI.Instance.reloadingBar.bar.fillAmount, 0.4f, 0.6f);
		Play.Wait(1.3f);
		Assert.Equal("20/20", Play.Text("Ammo"));
		Assert.False(UI.Instance.reloadingBar.gameObject.activeSelf);
		Assert.False(UI.Instance.reloadButton.gameObject.activeSelf);
	}

	[Fact]
	public void KillsAndHeadHitsBurstCoinsThatAddUpAndAreSaved()
	{
		Play.NewGame();
		Play.Click("Start");
		Zombie zombie = Waiting.Landed();
		Limb head = zombie.limbs.Single(l => l.type == LimbType.Head);
		// A head hit that takes all its lives, plus the kill, yields 1 + 10 + 5 = 16 coins, shown
		// padded to four digits.
		head.Damage(head.maxLives, head.center.position, true);
		zombie.Kill();
		Play.Wait(2);
		// A head hit 1, a destroyed head 10, the kill 5.
		Assert.Equal(16, CoinManager.Instance.amount);
		Assert.Equal("0016", Play.Text("Coins"));
		// Quitting writes the coin total to PlayerPrefs.
		Application.Quit();
		Assert.Equal(16, PlayerPrefs.GetInt("coins"));
	}

	[Fact]
	public void AKillShowsItsXPAndLevelsUp()
	{
		Play.NewGame();
		Play.Click("Start");
		Zombie zombie = Waiting.Landed();
		Limb leg = zombie.limbs.Single(l => l.type == LimbType.Leg);
		for (int i = 0; i < 4; i++)
			leg.Damage(1, leg.center.position, true);
		// 1 + 2 + 3 + 4 for the leg's growing damage.
		Assert.Equal(10, zombie.xpEarned);
		zombie.Kill();
		// The kill's 10 XP reaches level 2: the text reads 10/30, the bar starts empty and the
		// level is saved.
		Assert.Equal("等级 2", Play.Text("LevelText"));
		Assert.Equal("10/30", Play.Text("XP"));
		Assert.Equal(0, Level.Instance.bar.fillAmount);
		Assert.Equal(2, PlayerPrefs.GetInt("level"));
		// The kill spawns a single floating +10XP message.
		TextMesh message = Object.FindObjectsOfType<TextMesh>().Single();
		Assert.Equal("+10XP", message.text);
		float y = message.transform.position.y;
		Play.Wait(1);
		// After a second the message has risen more than one unit and partly faded. Skill points
		// then count up one at a time, and the message is gone after about 6 s.
		Assert.True(message.transform.position.y > y + 1);
		Assert.InRange(message.color.a, 0.6f, 0.9f);
		Assert.Equal(1, Level.Instance.skillPoints);
		Play.Wait(0.5f);
		Assert.Equal(2, Level.Instance.skillPoints);
		Play.Wait(3.6f);
		Assert.False(message.gameObject.activeSelf);
	}

	[Fact]
	public void OneAddXPLevelsUpAsOftenAsItCovers()
	{
		Play.NewGame();
		// 100 XP crosses several thresholds in one call and lands on level 4, with a fill of (100
		// - 70) / 80 = 0.375 toward 150.
		Level.Instance.AddXP(100);
		Assert.Equal("等级 4", Play.Text("LevelText"));
		Assert.Equal("100/150", Play.Text("XP"));
		Assert.Equal((100 - 70) / 80f, Level.Instance.bar.fillAmount, 3);
		// Skill points start at 0 and climb over time, reaching 6 by 1.8 s.
		Assert.Equal(0, Level.Instance.skillPoints);
		Play.Wait(0.8f);
		Assert.InRange(Level.Instance.skillPoints, 3, 5);
		Play.Wait(1);
		Assert.Equal(6, Level.Instance.skillPoints);
	}

	[Fact]
	public void ZombiesInReachSwingAtThePlayerUntilTheRunIsOver()
	{
		Play.NewGame();
		Player.Instance.gun.stats.autoFire = false;
		// With two lives and the bait killed, the landed zombie walks to the player.
		Player.Instance.lifeBar.SetMaxLives(2);
		Play.Click("Start");
		BaitManager.Instance.activeBaits.Single().Kill();
		Zombie zombie = Waiting.Landed();
		Assert.True(Waiting.Until(() => zombie.attacking, 30));
		// An attacking zombie stands still.
		Assert.Equal(Vector3.zero, zombie.agent.velocity);
		Assert.Equal(2, Player.Instance.lifeBar.lives);
		// Each swing takes one life within 1.1 s. The second swing ends the run and shows the
		// game-over screen, which is fully faded in a second later.
		Assert.True(Waiting.Until(() => Player.Instance.lifeBar.lives == 1, 1.1f));
		Assert.False(UI.Instance.gameOverScreen.gameObject.activeSelf);
		Assert.True(Waiting.Until(() => Player.Instance.dead, 1.1f));
		Assert.True(UI.Instance.gameOverScreen.gameObject.activeSelf);
		Play.Wait(1.1f);
		Assert.Equal(1, UI.Instance.gameOverScreen.GetComponent<CanvasGroup>().alpha);

		// Restart empties the active zombies, deactivates this one, returns to wave 1 and refills
		// the lives.
		Play.Click("Restart");
		Assert.Empty(ZombieManager.Instance.activeZombies);
		Assert.False(zombie.gameObject.activeSelf);
		Assert.Equal("第 1波", Play.Text("Wave"));
		Assert.Equal(2, Player.Instance.lifeBar.lives);
		Assert.True(UI.Instance.playScreen.gameObject.activeSelf);
	}

	[Fact]
	public void ZombiesGoForTheBaitUntilItDiesThenForThePlayer()
	{
		Play.NewGame();
		Player.Instance.gun.stats.autoFire = false;
		Play.Click("Start");
		PersonBait bait = BaitManager.Instance.activeBaits.Single();
		Vector3 start = bait.transform.position;
		Zombie zombie = Waiting.Landed();
		// The zombie hits the bait first, and the bait has moved more than one unit from its
		// start. After the bait dies, the player dies as well, and the bait list is left empty.
		Assert.True(Waiting.Until(() => bait.hp.amount < bait.hp.maxAmount, 30));
		Assert.True(Vector3.Distance(bait.transform.position, start) > 1);
		Assert.Equal(1, Player.Instance.lifeBar.lives);
		Assert.True(Waiting.Until(() => bait.dead, 40));
		Assert.True(Waiting.Until(() => Player.Instance.dead, 40));
		Assert.Empty(BaitManager.Instance.activeBaits);
	}

	[Fact]
	public void UsedUpPoolsSkipCoinsAndZombies()
	{
		Play.NewGame();
		CoinManager.Instance.Burst(150, Vector3.zero, CoinValue.Coin_1);
		// A burst of 150 coins creates only 100 Coin objects.
		Assert.Equal(100, Object.FindObjectsOfType<Coin>().Length);

		Play.Click("Start");
		ZombiePortal portal = Object.FindObjectsOfType<ZombiePortal>().Single();
		// Raising the capacity to 40 leaves the pool as the only limit, so the two spawns beyond
		// the pool size add no zombies.
		portal.capacity = 40;
		int poolSize = ZombieManager.Instance.poolSize;
		for (int i = 0; i < poolSize + 2; i++)
			ZombieManager.Instance.Spawn(portal);
		Assert.Equal(poolSize, ZombieManager.Instance.activeZombies.Count);
	}
}
