/*
 * The player singleton: while active, each frame it holds a target zombie, aims the gun at it, and
 * fires when a capsule cast along the barrel meets a live zombie limb. The target is the living
 * active zombie with the smallest remaining distance, chosen again when none is held or after two
 * seconds on one. Activate resets time, health, gun and aiming for a new round; Damage lowers the
 * life bar and calls Die at zero lives, which acts once per round and shows the game-over screen.
 */
using UnityEngine;
using UnityEngine.Events;

public class Player : Singleton<Player>
{
	public UnityEvent onDeath;
	public LifeBar lifeBar;
	public AudioClip deathSound;
	public AudioClip damageSound;
	public LayerMask zombieMask;
	public LayerMask environmentMask;
	public Crosshair crosshair;
	public Gun gun;
	public Transform attackPoint;
	public float targetSearchTime = 0.5f;

	/// <summary>
	/// Hides the inherited transform with a copy cached in OnAwake.
	/// </summary>
	public Transform transform { get; private set; }

	public AimController aimController { get; private set; }
	public Zombie currentTarget { get; private set; }

	private RaycastHit[] raycastBuffer = new RaycastHit[25];

	private Camera cam;
	private Transform camTransform;
	public bool dead;
	public bool active;
	private float aimedTime;
	private float targetChangeDelay;
	private float zombieBehindObstacleTime;
	private float targetLookTimer;

	protected override void OnAwake()
	{
		base.OnAwake();

		cam = Camera.main;
		camTransform = Camera.main.transform;

		transform = base.transform;
		aimController = gun.GetComponent<AimController>();
		active = false;
	}
		
	private void Update()
	{
		// The G key pauses time and returns to the start screen.
		if (Input.GetKeyDown(KeyCode.G))
		{
			Time.timeScale = 0;
			UI.Instance.startScreen.Show();
		}

		if (active)
		{
			AimAtClosestZombie();
		}
	}

	public void Activate()
	{
		transform.rotation = Quaternion.identity;

		Time.timeScale = 1;
		// Restores the default 0.02 physics step that the slow-motion perks scale down.
		Time.fixedDeltaTime = 0.02f;

		StopAllCoroutines();

		lifeBar.Restore();
		dead = false;
		active = true;

		gun.gameObject.SetActive(true);

		gun.SetReloaded();

		aimController.canAim = true;
	}

	private void FindClosestTarget()
	{
		targetChangeDelay = 0;
		currentTarget = null;
		targetLookTimer = 0;

		float shortestDistance = float.MaxValue;
		Zombie target = null;

		foreach (var zombie in ZombieManager.Instance.activeZombies)
		{
			if (zombie.dead) continue;

			float d = zombie.RemainingDistance();

			if (d < shortestDistance)
			{
				shortestDistance = d;
				target = zombie;
			}
		}

		if (target)
		{
			currentTarget = target;
		}

		zombieBehindObstacleTime = 0;
	}

	private bool IsAimedAtZombie()
	{
		// Sweeps a capsule of radius 6 and length 300 along the barrel, against zombie layers
		// only.
		int hits = Physics.CapsuleCastNonAlloc(gun.transform.position, gun.transform.position + gun.transform.forward * 300, 6, gun.transform.forward, raycastBuffer, Mathf.Infinity, zombieMask);
		for (int i = 0; i < hits; i++)
		{
			var ray = raycastBuffer[i];
			var limb = ray.collider.GetComponentInParent<Limb>();
			if (limb && !limb.humanoid.dead)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Takes the nearest ray hit within 200 units and returns true when it belongs to no limb.
	/// </summary>
	private bool IsHittingObstacles()
	{
		int hits = Physics.RaycastNonAlloc(gun.transform.position, gun.transform.forward, raycastBuffer, 200);

		int firstIndex = -1;
		float shortestDistance = float.MaxValue;

		for (int i = 0; i < hits; i++)
		{
			if (raycastBuffer[i].distance < shortestDistance)
			{
				firstIndex = i;
				shortestDistance = raycastBuffer[i].distance;
			}
		}

		if (firstIndex != -1 && raycastBuffer[firstIndex].collider.GetComponentInParent<Limb>() == null)
		{
			return true;
		}

		return false;
	}

	private void AimAtClosestZombie()
	{
		if (currentTarget)
		{
			if (IsAimedAtZombie())
			{
				gun.Process();
			}
			else
			{
				aimedTime = 0;
			}

			aimController.Aim(currentTarget);

			// A target that died is dropped, so the next frame searches again.
			if (currentTarget.dead)
				currentTarget = null;

			if (targetLookTimer < 2)
			{
				targetLookTimer += Time.deltaTime;
			}
			else
			{
				FindClosestTarget();
			}
		}
		else
		{
			FindClosestTarget();
		}
	}

	public void Die()
	{
		// Keeps a second death from replaying the screen, sound and event.
		if (dead) return;
		dead = true;
		active = false;

		UI.Instance.gameOverScreen.Show();

		Sound.Play(deathSound, 1);
		onDeath.Invoke();

		currentTarget = null;
	}

	public void Damage(int attack)
	{
		if (dead) return;

		lifeBar.lives -= attack;

		Sound.Play(damageSound, 1);

		// Lives at zero or below count as dead, so damage larger than the lives left still kills.
		if (lifeBar.lives <= 0)
			Die();


	}
}
