/*
 * A perk that plays its effect, kills each humanoid with a limb collider within radius of the
 * world origin and flings those bodies outward, then slows time and restores it. The coroutine
 * eases the time scale from 1 to timeScale over about a third of a real second, holds three real
 * seconds, then eases back over half a second.
 */
using UnityEngine;
using System.Collections;

public class FusRuDa : Perk 
{
	public ParticleSystem effect;
	public float force;
	public float radius = 20;
	public float timeScale = 0.3f;

	private Collider[] colliderBuffer = new Collider[100];

	public override void OnPerkUsed()
	{
		base.OnPerkUsed();

		StartCoroutine(AnimRoutime());
	}

	private void SetTimeScale(float s)
	{
		Time.timeScale = s;
		// Scales the physics step with time, keeping the 0.02 step per scaled second.
		Time.fixedDeltaTime = s * 0.02f;
	}

	private IEnumerator AnimRoutime()
	{
		effect.Play();
		var hits = Physics.OverlapSphereNonAlloc(Vector3.zero, radius, colliderBuffer);
		for (int i = 0; i < hits; i++)
		{
			var limb = colliderBuffer[i].GetComponentInParent<Limb>();
			if (limb)
			{
				var pos = limb.body.position;

				var zombie = limb.humanoid as Zombie;
				if (zombie)
					zombie.xpEarned = 100;

				limb.humanoid.Kill();
				// Pushes away from the origin with speed force, capped at 15; pos (3,0,4) with
				// force 10 gives (6,0,8), speed 10.
				limb.body.velocity = Vector3.ClampMagnitude((pos * force) / pos.magnitude, 15);
			}
		}

		float t = 0;
		while (t < 1)
		{
			SetTimeScale(Mathf.Lerp(1, timeScale, t));

			yield return null;

			t += Time.unscaledDeltaTime * 3;
		}

		yield return new WaitForSecondsRealtime(3);

		t = 0;
		while (t < 1)
		{
			SetTimeScale(Mathf.Lerp(timeScale, 1, t));

			yield return null;

			t += Time.unscaledDeltaTime * 2;
		}
		// The loop stops with t just short of 1, so the normal speed is set exactly.
		SetTimeScale(1);

	}
}
