/*
 * Drives a single weapon. Shoot spends one round per fireRate interval, fires a pooled bullet
 * along shootPoint, and kicks the body back and the crosshair outward. Each frame, Update turns
 * off the shot light and Stabilize eases both back to rest. Reload hides the ammo, shoot and
 * reload UI and starts the reloading bar with SetReloaded as its completion callback. It also runs
 * ReloadingRoutine, which moves the body to reloadPoint and back. Ammo changes made through
 * currentAmmo redraw the ammo text, so stats must be assigned before the first one.
 */
using System.Collections;
using UnityEngine;

public class Gun : MonoBehaviour {

	/// <summary>
	/// The setter redraws the text as current/capacity, for example 12/30. The backing field starts
	/// at zero and only SetReloaded fills it, so the first Shoot finds an empty magazine.
	/// </summary>
	int currentAmmo {
		get {
			return _currentAmmo;
		} set {
			_currentAmmo = value;
			Singleton<UI>.Instance.ammoText.text = _currentAmmo + "/" + stats.magCapacity;
		}
	}
	public bool reloading { get; private set; }

	public Light shotLight;
	public AudioClip reloadSound;
	public AudioClip emptyMagSound;
	public AudioClip shootSound;
	public AudioClip magClickSound;
	public Transform reloadPoint;
	public Crosshair crossHair;
	public ParticleSystem muzzleFlash;
	public Transform body;
	public GunStats stats;
	public Transform shootPoint;
	public BulletPool bulletPool;

	Vector3 defaultBodyPos;
	Quaternion defaultBodyRot;
	AudioSource audioSource;
	float lastShotTime;
	bool waitingForReload;
	int _currentAmmo;
	float lastReloadButtonShowTime;

	void Awake () {
		bulletPool.Init();
		defaultBodyPos = body.localPosition;
		defaultBodyRot = body.localRotation;
		audioSource = GetComponent<AudioSource>();
	}

	void Update () {
		// The light stays on for just over 0.11 s after the last shot.
		if (Time.time - lastShotTime > .11f && shotLight.enabled) {
			shotLight.enabled = false;
		}
		Stabilize();
	}

	void Stabilize() {
		Recoil rec = stats.recoil;
		// Skipped while reloading, so that this lerp does not fight ReloadingRoutine for the
		// body's position.
		if (!reloading) {
			body.localPosition = Vector3.Lerp(body.localPosition, defaultBodyPos, Time.deltaTime * rec.horizontalRecoilStabilization);
			body.localRotation = Quaternion.Lerp(body.localRotation, defaultBodyRot, Time.deltaTime * rec.verticalRecoilStabilization);
		}

		// The crosshair eases back toward stats.crossHairRadius even during a reload, undoing the
		// growth DoRecoil adds on each shot.
		crossHair.radius = Mathf.Lerp(crossHair.radius, stats.crossHairRadius, Time.deltaTime * rec.crossHairStabilization);
	}

	void DoRecoil() {
		Recoil rec = stats.recoil;
		body.Translate(Vector3.back * rec.horizontalRecoil, Space.Self);
		body.Rotate(Vector3.right, -rec.verticalRecoil, Space.Self);
		crossHair.radius += rec.crossHairRecoil;
	}

	public void Process() {
		// Head shot aim is pushed on every call. Only autoFire guns shoot from here, and Shoot's
		// fireRate gate limits how often they fire.
		Singleton<Player>.Instance.aimController.headShotChance = stats.headShotAim;
		if (stats.autoFire) {
			Shoot();
		}
	}

	public void Reload() {
		// A second Reload during a reload does nothing. reloading stays true until the bar calls
		// SetReloaded.
		if (reloading) {
			return;
		}
		reloading = true;
		Singleton<UI>.Instance.ammoText.gameObject.SetActive(false);
		Singleton<UI>.Instance.reloadingBar.Reload(stats.reloadTime, SetReloaded);
		Singleton<UI>.Instance.shootButton.gameObject.SetActive(false);
		Singleton<UI>.Instance.reloadButton.gameObject.SetActive(false);
		StartCoroutine(ReloadingRoutine());
		Sound.Play(reloadSound, 1);
	}

	public void SetReloaded() {
		Singleton<UI>.Instance.ammoText.gameObject.SetActive(true);
		waitingForReload = false;
		reloading = false;
		currentAmmo = stats.magCapacity;
		Sound.Play(magClickSound, 1);
		Singleton<UI>.Instance.shootButton.gameObject.SetActive(!stats.autoFire);
		Singleton<UI>.Instance.reloadButton.gameObject.SetActive(false);
	}

	IEnumerator ReloadingRoutine () {
		Vector3 bodyPos = body.localPosition;
		// t grows by 3 × deltaTime, so each leg takes about a third of a second. With reloadTime
		// 1, the timeline is about 0.33 s out, a 0.5 s wait, then about 0.33 s back.
		for (float t = 0; t < 1; ) {
			body.localPosition = Vector3.Lerp(bodyPos, reloadPoint.localPosition, t);
			yield return null;
			t += Time.deltaTime * 3;
		}
		yield return new WaitForSeconds(stats.reloadTime - .5f);
		Sound.Play(magClickSound, 1);
		for (float t = 0; t < 1; ) {
			body.localPosition = Vector3.Lerp(reloadPoint.localPosition, bodyPos, t);
			yield return null;
			t += Time.deltaTime * 3;
		}
		// Snaps to the starting pose, because the last lerp step stops short of t = 1.
		body.localPosition = bodyPos;
	}

	public void Shoot() {
		if (currentAmmo > 0) {
			// fireRate is the minimum gap in seconds: at 0.5, a second call within half a second
			// fires nothing.
			if (Time.time - lastShotTime > stats.fireRate) {
				lastShotTime = Time.time;
				currentAmmo--;
				Bullet b = bulletPool.Pick();
				b.Shoot(shootPoint.forward * stats.bulletSpeed, shootPoint.position);
				muzzleFlash.Play(false);
				DoRecoil();
				shotLight.enabled = true;
				audioSource.PlayOneShot(shootSound, .7f);
			}
		} else {
			if (Singleton<PerkManager>.Instance.autoReload.unlocked) {
				Reload();
			} else {
				if (!reloading) {
					if (stats.autoFire) {
						// Process calls Shoot repeatedly for autoFire guns, so the prompt and
						// empty sound repeat at most every 0.5 s. The method returns before
						// waitingForReload is set.
						if (Time.time - lastReloadButtonShowTime > .5f) {
							lastReloadButtonShowTime = Time.time;
							Singleton<UI>.Instance.ShowReloadButton();
							Sound.Play(emptyMagSound, 1);
						}
						return;
					}
					waitingForReload = true;
					Singleton<UI>.Instance.ShowReloadButton();
					Sound.Play(emptyMagSound, 1);
				}
			}
		}
	}
}
