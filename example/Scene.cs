/*
 * Constructs the whole game scene in code through small factory helpers, then ends the scene and
 * runs one frame. Live objects are made at the root or under their owners. Templates for bullets,
 * zombies, people, portals, messages and coins are made inactive, so adding components to them
 * wakes nothing, and the game clones them later. References are filled in once the objects they
 * point at exist, and the UI component is added last to collect the screens. The names given here
 * are the ones show prints and click matches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game scene, built in code as the editor would lay it out: the objects, the templates that the
/// game clones (kept inactive, like prefabs), the scene data and the inspector's wiring.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Builds the scene, wakes it and runs its first frame, which shows the start screen.
	/// </summary>
	public static void Build()
	{
		// The static Game events are cleared before the new scene, so listeners added by any
		// earlier Build are not kept.
		Game.onGameWillBegin = null;
		Game.onGameHasBegan = null;
		Host.NewScene();

		Obj("Sound", null).AddComponent<AudioSource>().gameObject.AddComponent<Sound>();
		// MainCamera is the tag Unity's Camera.main looks up.
		Add<Camera>("Main Camera", null, 0, 8, -10).gameObject.tag = "MainCamera";
		// A box 1 high, centred at y = -0.5, has its top face at y = 0, so the ground surface is
		// level with the origin across 1000 by 1000.
		Add<BoxCollider>("Ground", null, 0, -0.5f, 0).size = new Vector3(1000, 1, 1000);
		Effect blood = EffectAsset("Blood"), spark = EffectAsset("Spark");

		// The player and the gun.
		Player player = Add<Player>("Player", null);
		// Built in code, the events are created explicitly where the editor would have serialised
		// an empty one.
		player.onDeath = new UnityEvent();
		// Obj positions are local, so AttackPoint sits 6 units ahead of the player on z.
		player.attackPoint = Obj("AttackPoint", player.gameObject.transform, 0, 0, 6).transform;
		GameObject gunObject = Obj("Gun", player.gameObject.transform, 0, 1.5f, 0);
		gunObject.AddComponent<AudioSource>();
		gunObject.AddComponent<AimController>().advanceAmount = 0.05f;
		// The chained assignment stores the one Gun both in player.gun and in the local used
		// below.
		Gun gun = player.gun = gunObject.AddComponent<Gun>();
		gun.body = Obj("Body", gun.transform).transform;
		gun.shootPoint = Obj("ShootPoint", gun.transform, 0, 0, 1).transform;
		gun.reloadPoint = Obj("ReloadPoint", gun.transform, 0, -0.3f, -0.2f).transform;
		gun.shotLight = Add<Light>("Light", gun.transform);
		gun.shotLight.enabled = false;
		gun.muzzleFlash = Add<ParticleSystem>("Muzzle", gun.shootPoint);
		gun.stats = ScriptableObject.CreateInstance<GunStats>();
		gun.stats.autoFire = true;
		gun.stats.recoil = new Recoil();
		// An inactive template without gravity; the pool, holding this single prefab and a
		// capacity of 100, clones it.
		GameObject bulletObject = Prefab("Bullet");
		bulletObject.AddComponent<Rigidbody>().useGravity = false;
		bulletObject.AddComponent<SphereCollider>().radius = 0.05f;
		Bullet bullet = bulletObject.AddComponent<Bullet>();
		bullet.trail = bulletObject.AddComponent<TrailRenderer>();
		bullet.spark = spark;
		gun.bulletPool = ScriptableObject.CreateInstance<BulletPool>();
		gun.bulletPool.prefabs = new[] { bullet };
		gun.bulletPool.capacity = 100;

		// Zombies, waves and decoys.
		Zombie zombie = Humanoid<Zombie>("Zombie", blood, 3);
		zombie.freezeEffect = Add<ParticleSystem>("Freeze", zombie.gameObject.transform);
		zombie.GetComponent<Animator>().AddClip("attacking", 1, 0.5f, "Attack");
		// includeInactive must be true because the template is inactive; without it,
		// GetComponentsInChildren would return no limbs.
		foreach (Limb limb in zombie.GetComponentsInChildren<Limb>(true))
			limb.gameObject.layer = 8;
		// 1 << 8 = 256 selects layer 8 only. That layer holds the zombie's limbs, while the
		// person's limbs, made later, stay on layer 0.
		player.zombieMask.value = 1 << 8;
		ZombieManager zombies = Add<ZombieManager>("ZombieManager", null);
		zombies.onZombieKilled = new UnityEvent();
		zombies.prefabs = new[] { zombie };
		zombies.poolSize = 30;

		ZombiePortal portal = Prefab("Portal").AddComponent<ZombiePortal>();
		portal.portalImage = Obj("Image", portal.transform, 0, 2, 0).transform;
		portal.startPoint = Obj("StartPoint", portal.transform).transform;
		// Keys (0,0), (0.5,1), (1,0): a rise to 1 halfway, then back to 0.
		portal.jumpCurve = Curve(0, 0, 0.5f, 1, 1, 0);
		WaveManager waves = Add<WaveManager>("WaveManager", null);
		waves.portalPrefab = portal;
		// Four portal spawn points, mirrored in x: two at x = ±20, z = 30 and two at x = ±7, z =
		// 38.
		waves.portalSpawnPoints = new[] { Obj("Spawn", null, -20, 0, 30).transform, Obj("Spawn", null, -7, 0, 38).transform, Obj("Spawn", null, 7, 0, 38).transform, Obj("Spawn", null, 20, 0, 30).transform };
		// Each wave gives portals, total zombies and spawn rate: wave 1 is 1 portal, 3 zombies,
		// rate 3; wave 3 is 3 portals, 10 zombies, rate 2.
		waves.waves = new[] { Wave(1, 3, 3), Wave(2, 6, 2.5f), Wave(3, 10, 2) };

		PersonBait person = Humanoid<PersonBait>("Person", blood, 2);
		person.bloodSplash = blood;
		BaitManager baits = Add<BaitManager>("BaitManager", null);
		baits.prefabs = new[] { person };
		baits.poolSize = 3;
		Add<BaitSpawner>("BaitSpawner", null, 6, 0, 16);

		MessageDrop message = Prefab("Message").AddComponent<MessageDrop>();
		message.gameObject.AddComponent<TextMesh>();
		Add<MessageManager>("MessageManager", null).prefab = message;

		CoinManager coins = Add<CoinManager>("CoinManager", null);
		coins.gameObject.AddComponent<AudioSource>();
		// Three coin templates, named Coin1, Coin5 and Coin10, worth 1, 5 and 10.
		coins.coinPrefab = new[] { CoinPrefab(1), CoinPrefab(5), CoinPrefab(10) };
		// This rect is made outside the canvas and placed in world space at (-8, 10, 5).
		coins.coinWorldIconRect = (RectTransform)Ui("CoinWorldIcon", null).transform;
		coins.coinWorldIconRect.position = new Vector3(-8, 10, 5);

		// Perks.
		PerkManager perks = Add<PerkManager>("PerkManager", null);
		// Perk arguments after the manager are: object name, display name, passive, minimum level,
		// coin price, skill-point price, item price, cooldown. Grenade is active, needs level 2,
		// and costs 100 coins, 1 skill point and 50 as an item, with a 3 second cooldown.
		perks.grenade = Perk<GrenadePerk>(perks, "grenade", "手雷", false, 2, 100, 1, 50, 3);
		// The player is at the origin, so this root position equals the ThrowPoint's world
		// position, (0.3, 1.5, 0.5), made below under the player.
		Grenade grenade = perks.grenade.grenade = Add<Grenade>("Grenade", null, 0.3f, 1.5f, 0.5f);
		grenade.gameObject.AddComponent<Rigidbody>();
		grenade.gameObject.AddComponent<SphereCollider>().radius = 0.1f;
		grenade.trail = grenade.gameObject.AddComponent<TrailRenderer>();
		grenade.explosion = EffectAsset("Explosion");
		grenade.throwPoint = Obj("ThrowPoint", player.gameObject.transform, 0.3f, 1.5f, 0.5f).transform;
		Laser laser = Perk<Laser>(perks, "laser", "激光", false, 4, 300, 2, 150, 15);
		laser.spark = spark;
		// The beam hangs under the gun's shoot point, so it moves and turns with the gun.
		laser.laserTransform = Obj("Beam", gun.shootPoint).transform;
		FusRuDa fusRuDa = Perk<FusRuDa>(perks, "fusRuDa", "冲击波", false, 3, 200, 1, 100, 10);
		fusRuDa.effect = Add<ParticleSystem>("Shockwave", fusRuDa.transform);
		fusRuDa.force = 40;
		// The passive perks here all have item price 0 and cooldown 1.
		perks.autoReload = Perk<AutoReloadPerk>(perks, "autoReload", "自动装弹", true, 1, 50, 1, 0, 1);
		perks.freezingBullet = Perk<FreezingBullets>(perks, "freezingBullets", "冰冻子弹", true, 2, 100, 1, 0, 1);
		perks.goldDigger = Perk<GoldDigger>(perks, "goldDigger", "淘金者", true, 3, 150, 1, 0, 1);
		Chest chest = perks.goldDigger.chest = Add<Chest>("Chest", null);
		chest.cap = Obj("Cap", chest.transform, 0, 0.5f, 0).transform;
		// Both fields reference one AnimationCurve instance, so editing one edits the other.
		chest.appearCurve = chest.dissapearCurve = Curve(0, 0, 1, 1);
		// Keys (0,0), (0.5,2), (1,0.5): an overshoot to 2 that settles at 0.5.
		chest.spawnCurve = Curve(0, 0, 0.5f, 2, 1, 0.5f);

		Add<Lava>("Lava", null, 0, -0.4f, 60).mat = new Material(new Shader("Lava"));

		// The UI: a heads-up display that is always up, then the four screens.
		Transform canvas = Ui("Canvas", null);
		RectTransform coinIcon = Icon("CoinIcon", canvas, "Coin").rectTransform;
		coins.coinImage = coinIcon;
		coins.coinText = Label("Coins", canvas, "0000");
		Transform levelObject = Ui("Level", canvas);
		Level level = levelObject.gameObject.AddComponent<Level>();
		level.onLevelUp = new UnityEvent();
		level.levelText = Label("LevelText", levelObject);
		level.xpText = Label("XP", levelObject);
		// Fill images start empty; show prints them as "XPBar: 0.00".
		level.bar = Fill("XPBar", levelObject, 0);
		level.skillEndPos = (RectTransform)Ui("SkillPointIcon", levelObject);
		level.skillPointsText = Label("SkillPoints", levelObject);
		level.skillStartPos = (RectTransform)Ui("SkillStart", levelObject);
		level.skillIcon = Icon("FlyingSkillPoint", levelObject, "SkillPoint").rectTransform;
		// Keys (0,1), (0.5,1.3), (1,1): a pulse that peaks 30% above rest.
		level.levelUpAnCurve = Curve(0, 1, 0.5f, 1.3f, 1, 1);
		level.skillAddAnim = Curve(0, 0, 1, 1);

		Transform start = Ui("StartScreen", canvas);
		StartScreen startScreen = start.gameObject.AddComponent<StartScreen>();
		Btn("Start", start, startScreen.StartGame);
		Btn("Exit", start, startScreen.ExitGame);

		Transform play = Ui("PlayScreen", canvas);
		PlayScreen playScreen = play.gameObject.AddComponent<PlayScreen>();
		waves.waveText = Label("Wave", play);
		player.lifeBar = Ui("Hearts", play).gameObject.AddComponent<LifeBar>();
		player.lifeBar.heartPrefab = Icon("Heart", player.lifeBar.transform, "Heart").gameObject;
		// The first value of the 强化生命 track, which SkillsUpgradePanel applies.
		player.lifeBar.maxLives = 1;
		// One Crosshair is shared by player and gun.
		Crosshair crosshair = player.crosshair = gun.crossHair = Ui("Crosshair", play).gameObject.AddComponent<Crosshair>();
		// The radius is a float copied at build time, so a later change to stats.crossHairRadius
		// does not reach the crosshair by this line.
		crosshair.radius = gun.stats.crossHairRadius;
		crosshair.left = (RectTransform)Ui("Left", crosshair.transform);
		crosshair.right = (RectTransform)Ui("Right", crosshair.transform);
		crosshair.top = (RectTransform)Ui("Top", crosshair.transform);
		crosshair.bottom = (RectTransform)Ui("Bottom", crosshair.transform);
		Text ammo = Label("Ammo", play);
		ReloadBar reloadBar = Ui("ReloadBar", play).gameObject.AddComponent<ReloadBar>();
		reloadBar.bar = Fill("Reloading", reloadBar.transform, 0);
		Button reload = Btn("Reload", play, gun.Reload);
		Button shoot = Btn("Shoot", play, gun.Shoot);
		playScreen.passivePerksBar = Ui("PassivePerks", play).gameObject.AddComponent<PassivePerksBar>();
		playScreen.passivePerksBar.perkIcon = Icon("PerkIcon", playScreen.passivePerksBar.transform);
		playScreen.activePerksBar = Ui("ActivePerks", play).gameObject.AddComponent<ActivePerksBar>();
		// The button is made with no action because PerkButton must exist first. Its Click is then
		// wired on the next lines.
		Button perkButtonObject = Btn("Perk", playScreen.activePerksBar.transform, null);
		PerkButton perkButton = playScreen.activePerksBar.perkButton = perkButtonObject.gameObject.AddComponent<PerkButton>();
		perkButtonObject.onClick.AddListener(perkButton.Click);
		perkButton.iconImage = Icon("Icon", perkButton.transform);
		perkButton.amountText = Label("Amount", perkButton.transform);
		perkButton.cooldownImage = Fill("Cooldown", perkButton.transform, 0);
		Btn("Upgrades", play, playScreen.ShowUpgrades);

		// The upgrade screen: the panels' components come before the tabs' and the screen's, whose Awake reads their bars.
		Transform upgrade = Ui("UpgradeScreen", canvas);
		// Back and the tabs start without actions; the tabs get PanelButton below and Back gets
		// GoBack once UpgradeScreen exists.
		Button back = Btn("Back", upgrade, null);
		// The tab order must match the panels array built further down, because tab i drives
		// panels[i].
		Button[] tabs = { Btn("Shop", upgrade, null), Btn("Perks", upgrade, null), Btn("Gun", upgrade, null), Btn("Skills", upgrade, null) };
		ShopPanel shop = Ui("ShopPanel", upgrade).gameObject.AddComponent<ShopPanel>();
		shop.emptyTitle = Label("Empty", shop.transform, "没有物品").gameObject;
		shop.container = Ui("Items", shop.transform);
		ShopTile shopTile = shop.tilePrefab = Ui("ShopTile", shop.transform).gameObject.AddComponent<ShopTile>();
		shopTile.iconImage = Icon("Icon", shopTile.transform);
		shopTile.nameText = Label("Name", shopTile.transform);
		shopTile.amountText = Label("Amount", shopTile.transform);
		shopTile.coinPriceText = Label("Price", shopTile.transform);
		Btn("Buy", shopTile.transform, shopTile.Buy);

		PerkPanel perkPanel = Ui("PerkPanel", upgrade).gameObject.AddComponent<PerkPanel>();
		PerkTile perkTile = perkPanel.tilePrefab = Ui("PerkTile", perkPanel.transform).gameObject.AddComponent<PerkTile>();
		perkTile.iconImage = Icon("Icon", perkTile.transform);
		perkTile.nameText = Label("Name", perkTile.transform);
		perkTile.minLevelText = Label("MinLevel", perkTile.transform);
		perkTile.coinPriceText = Label("CoinPrice", perkTile.transform);
		perkTile.skillPriceText = Label("SkillPointPrice", perkTile.transform);
		perkTile.availableState = Btn("Unlock", perkTile.transform, perkTile.TryToUnlock).gameObject;
		perkTile.unavailableState = Label("Unavailable", perkTile.transform, "等级不足").gameObject;
		perkTile.unlockedState = Label("Unlocked", perkTile.transform, "已解锁").gameObject;

		GunStatsPanel gunStats = Ui("GunStatsPanel", upgrade).gameObject.AddComponent<GunStatsPanel>();
		gunStats.barPrefab = UpgradeBar(gunStats.transform);
		SkillsUpgradePanel skills = Ui("SkillsUpgradePanel", upgrade).gameObject.AddComponent<SkillsUpgradePanel>();
		skills.barPrefab = UpgradeBar(skills.transform);
		GameObject[] panels = { shop.gameObject, perkPanel.gameObject, gunStats.gameObject, skills.gameObject };
		for (int i = 0; i < tabs.Length; i++)
		{
			PanelButton tab = tabs[i].gameObject.AddComponent<PanelButton>();
			tab.panel = panels[i];
			// Only index 2, the Gun tab, is marked to show its panel on start.
			tab.showOnStart = i == 2;
			tab.activeColor = new Color(1, 0.8f, 0.2f);
		}
		UpgradeScreen upgradeScreen = upgrade.gameObject.AddComponent<UpgradeScreen>();
		upgradeScreen.shop = shop;
		upgradeScreen.perkPanel = perkPanel;
		upgradeScreen.gunStats = gunStats;
		back.onClick.AddListener(upgradeScreen.GoBack);

		Transform over = Ui("GameOverScreen", canvas);
		// CanvasGroup goes on before GameOverScreen, so it is already present when that component
		// is added.
		over.gameObject.AddComponent<CanvasGroup>();
		Label("Title", over, "游戏结束");
		GameOverScreen gameOverScreen = over.gameObject.AddComponent<GameOverScreen>();
		Btn("Restart", over, gameOverScreen.RestartGame);

		// Added after every screen and widget exists, so each reference assigned below is already
		// built.
		UI ui = canvas.gameObject.AddComponent<UI>();
		ui.coinIcon = coinIcon;
		ui.ammoText = ammo;
		ui.reloadingBar = reloadBar;
		ui.reloadButton = reload;
		ui.shootButton = shoot;
		ui.startScreen = startScreen;
		ui.playScreen = playScreen;
		ui.upgradeScreen = upgradeScreen;
		ui.gameOverScreen = gameOverScreen;

		Host.EndScene();
		// The same 1/30 s step that Program uses for each frame.
		Host.Frame(1f / 30);
	}

	/// <summary>
	/// SetParent keeps the new object's world position at the origin; the local position set
	/// afterwards makes x, y and z offsets from the parent.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static T Add<T>(string name, Transform parent, float x = 0, float y = 0, float z = 0) where T : Component
	{
		return Obj(name, parent, x, y, z).AddComponent<T>();
	}

	/// <summary>
	/// A template that the game clones: inactive, so it never wakes itself.
	/// </summary>
	static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	static Effect EffectAsset(string name)
	{
		// Each effect's prefab is a separate live root object holding a ParticleSystem.
		Effect effect = ScriptableObject.CreateInstance<Effect>();
		effect.effectPrefab = Add<ParticleSystem>(name, null);
		return effect;
	}

	/// <summary>
	/// Arguments are read as time, value pairs. Curve(0, 0, 0.5f, 1, 1, 0) gives keys (0,0),
	/// (0.5,1) and (1,0); an odd trailing number is dropped by the integer halving.
	/// </summary>
	static AnimationCurve Curve(params float[] timesAndValues)
	{
		Keyframe[] keys = new Keyframe[timesAndValues.Length / 2];
		for (int i = 0; i < keys.Length; i++)
			keys[i] = new Keyframe(timesAndValues[2 * i], timesAndValues[2 * i + 1]);
		return new AnimationCurve(keys);
	}

	static WaveManager.Wave Wave(int portals, int zombies, float spawnRate)
	{
		return new WaveManager.Wave { portalsAmount = portals, totalZombieAmount = zombies, spawnRate = spawnRate };
	}

	static T Humanoid<T>(string name, Effect blood, float speed) where T : Humanoid
	{
		// The template is inactive, so none of the components added to it here wake before it is
		// cloned.
		GameObject go = Prefab(name);
		T humanoid = go.AddComponent<T>();
		humanoid.agent = go.AddComponent<NavMeshAgent>();
		humanoid.agent.speed = speed;
		humanoid.agent.stoppingDistance = 1.5f;
		go.AddComponent<Animator>();
		humanoid.hp = Add<HP>("HP", go.transform, 0, 2.2f, 0);
		humanoid.hp.bar = Obj("Bar", humanoid.hp.transform).transform;
		humanoid.center = Obj("Center", go.transform, 0, 1, 0).transform;
		// Head, arm and leg can be ripped off; the body cannot, and it is the largest sphere, at
		// radius 0.4.
		Limb(go, "Head", LimbType.Head, 0, 1.7f, 0.25f, true, blood);
		Limb(go, "Body", LimbType.Body, 0, 1.1f, 0.4f, false, blood);
		Limb(go, "Arm", LimbType.Arm, 0.5f, 1.2f, 0.2f, true, blood);
		Limb(go, "Leg", LimbType.Leg, 0.2f, 0.45f, 0.3f, true, blood);
		return humanoid;
	}

	static void Limb(GameObject humanoid, string name, LimbType type, float x, float y, float radius, bool rippable, Effect blood)
	{
		// Limbs take a kinematic rigidbody with mass 20 and a sphere collider. Rippable limbs also
		// take a ConfigurableJoint. Each limb has one damage state, at threshold 2, that swaps to
		// a mesh named "<limb> (torn)".
		Limb limb = Add<Limb>(name, humanoid.transform, x, y, 0);
		Rigidbody body = limb.gameObject.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.mass = 20;
		limb.gameObject.AddComponent<SphereCollider>().radius = radius;
		limb.gameObject.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = name };
		if (rippable)
			limb.gameObject.AddComponent<ConfigurableJoint>();
		limb.type = type;
		limb.center = limb.gameObject.transform;
		limb.canBeRippedOff = rippable;
		limb.bulletHitEffect = blood;
		limb.damageStates = new List<Limb.DamageState> { new Limb.DamageState { livesThreshold = 2, mesh = new Mesh { name = name + " (torn)" } } };
	}

	static Coin CoinPrefab(int value)
	{
		// Names such as Coin5 come from the value; each coin's scale curve shrinks it from 1 to
		// 0.5.
		GameObject go = Prefab("Coin" + value);
		go.AddComponent<Rigidbody>();
		Coin coin = go.AddComponent<Coin>();
		coin.value = value;
		coin.mesh = Obj("Mesh", go.transform).transform;
		coin.flyCurve = Curve(0, 0, 1, 1);
		coin.scaleCurve = Curve(0, 1, 1, 0.5f);
		return coin;
	}

	static T Perk<T>(PerkManager manager, string perkName, string chineseName, bool passive, int minLevel, int coinPrice, int skillPointPrice, int itemPrice, float cooldownTime) where T : Perk
	{
		T perk = Add<T>(perkName, manager.transform);
		perk.perkName = perkName;
		perk.ChineseName = chineseName;
		// The icon sprite is named after the display name, which is what show prints for an image
		// with a sprite.
		perk.icon = new Sprite { name = chineseName };
		perk.passive = passive;
		// Every perk is put in the bar.
		perk.showInTheBar = true;
		perk.minLevel = minLevel;
		perk.coinPrice = coinPrice;
		perk.skillPointPrice = skillPointPrice;
		perk.itemPrice = itemPrice;
		perk.cooldownTime = cooldownTime;
		return perk;
	}

	static UpgradeBar UpgradeBar(Transform panel)
	{
		UpgradeBar bar = Ui("UpgradeBar", panel).gameObject.AddComponent<UpgradeBar>();
		// Each upgrade bar tops out at 10. Its buy panel holds the price and the Upgrade button,
		// and a separate Full icon sits beside them.
		bar.maxAmount = 10;
		bar.nameText = Label("Name", bar.transform);
		bar.bar = Fill("Level", bar.transform, 0);
		bar.buyPanel = Ui("BuyPanel", bar.transform).gameObject;
		bar.price = Label("Price", bar.buyPanel.transform);
		Btn("Upgrade", bar.buyPanel.transform, bar.DoUpgrade);
		bar.fullUpgradeIcon = Icon("Full", bar.transform, "Full").gameObject;
		return bar;
	}

	static Transform Ui(string name, Transform parent)
	{
		// UI objects carry a RectTransform and keep the default local position.
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent);
		return go.transform;
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		// Labels default to empty text, which show leaves out.
		Text label = Ui(name, parent).gameObject.AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Image Icon(string name, Transform parent, string sprite = null)
	{
		Image image = Ui(name, parent).gameObject.AddComponent<Image>();
		// Without a sprite name the image has no sprite, so show prints nothing for it.
		if (sprite != null)
			image.sprite = new Sprite { name = sprite };
		return image;
	}

	static Image Fill(string name, Transform parent, float amount)
	{
		Image image = Icon(name, parent);
		// Filled images are the ones show prints with their fill amount to two decimals.
		image.type = Image.Type.Filled;
		image.fillAmount = amount;
		return image;
	}

	static Button Btn(string name, Transform parent, UnityAction onClick)
	{
		// Every button also gets a UISound. A null onClick leaves the listener to be added by the
		// caller.
		Button button = Icon(name, parent).gameObject.AddComponent<Button>();
		button.gameObject.AddComponent<UISound>();
		if (onClick != null)
			button.onClick.AddListener(onClick);
		return button;
	}
}
