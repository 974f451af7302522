/*
 * A humanoid bait that, while alive, walks to a random point within fifty units of the origin
 * every three to five seconds, leaves the bait manager's list when killed, and when hit splashes
 * blood and deals one damage to a random limb.
 */
using UnityEngine;

public class PersonBait : Humanoid 
{
	public float reachRadius = 3;
	public Effect bloodSplash;
	public AudioClip damageSound;

	/// <summary>
	/// Starts at zero, so the first Update picks a destination at once.
	/// </summary>
	private float destChangeRate;
	private float destChangeTimer;

	protected override void Update()
	{
		base.Update();

		if (!dead)
		{
			destChangeTimer += Time.deltaTime;

			if (destChangeTimer >= destChangeRate)
			{
				destChangeTimer = 0;
				agent.SetDestination(new Vector3(Random.Range(-50f, 50f), 0, Random.Range(-50f, 50f)));

				destChangeRate = Random.Range(3f, 5f);
			}
		}
	}

	public override void Kill()
	{
		base.Kill();

		BaitManager.Instance.RemoveBait(this);
	}

	public void Hit()
	{
		bloodSplash.Play(center.position);
		Sound.Play(damageSound, 1);

		var limb = limbs[Random.Range(0, limbs.Count)];
		limb.Damage(1, limb.center.position, false);
	}
}
