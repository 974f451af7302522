/*
 * Thrown explosive. Throw places it at throwPoint and gives it a ballistic velocity that reaches
 * the player's current target in 1.5 seconds, or a straight throw if there is no target, plus a
 * random spin. Explode runs on the Player object, waits delay, plays the effect and sound, hides
 * the grenade, then damages and pushes every Limb found within radius. Prepare is hooked to
 * onGameWillBegin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Grenade : BodyBehaviour
{
    public AudioClip esxplosionSound;
    public TrailRenderer trail;

    public Effect explosion;
    
    public Transform throwPoint;

    public float delay = 3f;
    public int damage = 10;
    public float radius = 10;
    public float explosionForce = 100f;
	public float throwSpeed = 10f;

	/// <summary>
	/// Holds at most 100 colliders per explosion, and any overlaps beyond that are ignored.
	/// </summary>
	Collider[] colliderBuffer = new Collider[100];

	void Start ()
	{
		Game.onGameWillBegin += Prepare;
	}

    void Prepare()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
    }

	public void Throw()
	{
		gameObject.SetActive (true);
		transform.position = throwPoint.position;
		transform.forward = throwPoint.forward;
        if(Singleton<Player>.Instance.currentTarget)
        {
            body.velocity = CalculateBestThrowVelocity (throwPoint.position, Singleton<Player>.Instance.currentTarget.center.position, 1.5f);
        }
        else {
            body.velocity = throwPoint.forward * throwSpeed;
        }
		body.AddTorque (UnityEngine.Random.onUnitSphere * UnityEngine.Random.Range(1000f, 2000f));

		Singleton<Player>.Instance.StartCoroutine (Explode ());
        trail.Clear();
	}

	IEnumerator Explode()
	{
		yield return new WaitForSeconds (delay);

        // The position is read before the grenade is hidden and then used as the blast center.
        var pos = this.transform.position;

        explosion.Play(pos);
        

		gameObject.SetActive (false);

        Sound.Play(esxplosionSound, 1f);

		int hits = Physics.OverlapSphereNonAlloc (pos, radius, colliderBuffer);

		for (int i = 0; i < hits; i++) {
			// The limb is looked up from the parent, so a limb with several colliders can be hit
			// once for each collider.
			Limb limb = colliderBuffer [i].GetComponentInParent<Limb> ();

			if (limb) {
				Vector3 hitPoint = limb.body.position;
				limb.Damage (damage, hitPoint, false);

                // A limb that can be ripped off has an even chance of coming off.
                if (limb.canBeRippedOff && UnityEngine.Random.value < 0.5f)
                {
                    limb.ReapOff();
                    limb.bulletHitEffect.Play(hitPoint);
                }

                // The push speed is explosionForce divided by distance, capped at 15. With force
                // 100, a limb 10 away gets 10, and one 2 away would get 50 but is capped at 15.
                limb.body.velocity = Vector3.ClampMagnitude ((hitPoint - pos).normalized * explosionForce / Vector3.Distance (pos, hitPoint), 15f);
                limb.body.AddTorque (UnityEngine.Random.onUnitSphere * UnityEngine.Random.Range(1000f, 2000f));
			}
		}
	}

	public static Vector3 CalculateBestThrowVelocity(Vector3 origin, Vector3 target, float timeToTarget) {
		// Define the distance x and y first.
		Vector3 diff = target - origin;
		Vector3 xDiff = diff;
		xDiff.y = 0.0f;
		float  diffY = diff.y;
		float  diffXz = xDiff.magnitude;

		float timeTookY = timeToTarget;
		// The vertical speed is dy/t plus g*t/2. For a level target, t 1.5 and g 9.81, that is
		// about 7.36.
		float speedY = diffY / timeTookY + 0.5f * Physics.gravity.magnitude * timeTookY;

		float timeTookXz = timeToTarget;
		// The horizontal speed is constant because only gravity acts on the vertical part.
		float speedXz = diffXz/timeTookXz;

		Vector3 result = xDiff.normalized;
		result *= speedXz;
		result.y = speedY;

		return result;
	}
}
