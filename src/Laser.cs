/*
 * A perk that sweeps a laser: the coroutine blocks player aiming, levels the gun's pitch, grows
 * the laser while easing time down to timeScale, then spins the gun one full turn. On each frame
 * of the turn a ray from the shoot point kills and damages every live limb it crosses, ripping off
 * those that allow it. It then shrinks the laser, restores time and hands aiming back. Awake hooks
 * Prepare to the game-begin event, so a new game hides the laser and stops a running sweep.
 */
using UnityEngine;
using System.Collections;

public class Laser : Perk
{
	public Effect spark;
	public Transform laserTransform;
	public float timeScale = 0.3f;

	private RaycastHit[] colliderBuffer = new RaycastHit[100];

	void Awake()
	{
		laserTransform.gameObject.SetActive(false);

		Game.onGameWillBegin += Prepare;
	}

	public override void OnPerkUsed()
	{
		base.OnPerkUsed();

		StartCoroutine(AnimRoutime());
	}

	private void Prepare()
	{
		laserTransform.gameObject.SetActive(false);

		StopAllCoroutines();
	}

	private void SetTimeScale(float s)
	{
		Time.timeScale = s;
		Time.fixedDeltaTime = s * 0.02f;
	}

	private IEnumerator AnimRoutime()
	{	
		Player.Instance.aimController.canAim = false;

		var gun = Player.Instance.gun.transform;
		// Lerps the gun's pitch toward zero until it is within one degree either way, so the beam
		// sweeps level.
		while (Mathf.Abs(Mathf.DeltaAngle(0, gun.eulerAngles.x)) > 1f)
		{
			var eulers = gun.eulerAngles;
			eulers.x = 0;
			gun.rotation = Quaternion.Lerp(gun.rotation, Quaternion.Euler(eulers), Time.deltaTime * 25);

			yield return null;
		}


		laserTransform.gameObject.SetActive(true);

		float t = 0;
		while (t < 1)
		{
			laserTransform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, t);
			SetTimeScale(Mathf.Lerp(1, timeScale, t));

			yield return null;

			// Grows over about a quarter of a real second; unscaled time keeps the pace steady as
			// time slows.
			t += Time.unscaledDeltaTime * 4;
		}

		float anglesTraveled = 0;
		Transform gunPoint = Player.Instance.gun.shootPoint;

		yield return new WaitForSecondsRealtime(0.5f);

		while (anglesTraveled < 360)
		{
			// Turns 40 degrees per real second, so the full turn lasts about nine seconds.
			float d = Time.unscaledDeltaTime * 40;
			anglesTraveled += d;

			gun.Rotate(Vector3.up, d);

			var hits = Physics.RaycastNonAlloc(gunPoint.position, gunPoint.forward, colliderBuffer, 150);
			for (int i = 0; i < hits; i++)
			{
				var hit = colliderBuffer[i];
				var limb = hit.collider.GetComponentInParent<Limb>();
				if (limb)
				{
					var pos = limb.body.position;

					var zombie = limb.humanoid as Zombie;
					if (zombie)
						zombie.xpEarned = 100;

					// Limbs with no lives left are skipped, so later frames do not spark or damage
					// them again.
					if (limb.lives > 0)
					{
						spark.Play(hit.point, hit.normal);
						limb.humanoid.Kill();
						limb.Damage(100, hit.point, false);

						if (limb.canBeRippedOff)
						{
							limb.ReapOff();
							limb.bulletHitEffect.Play(pos);
						}
					}
				}
			}

			yield return null;
		}

		t = 0;
		while (t < 1)
		{
			laserTransform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, t);
			SetTimeScale(Mathf.Lerp(timeScale, 1, t));

			yield return null;

			t += Time.unscaledDeltaTime * 4;
		}
		// The loop stops with t just short of 1, so the normal speed is set exactly.
		SetTimeScale(1);

		laserTransform.gameObject.SetActive(false);
		Player.Instance.aimController.canAim = true;
	}
}
