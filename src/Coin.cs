/*
 * Pooled coin that is thrown upward by physics, then after a short random delay becomes kinematic
 * and flies along a curve to a target point. Spawn resets all per-flight state. CoinManager calls
 * Animate every frame with the target, and the coin reports back to CoinManager when it arrives.
 */
using System;
using UnityEngine;

public class Coin : BodyBehaviour
{

    public Transform mesh;

    float duration;
    float spawnTime;
    float animTime;

    Vector3 startPos;

    public bool active;

    public AnimationCurve flyCurve;
    public AnimationCurve scaleCurve;
	public int value = 1;

    float animSpeed;

    public void Spawn(Vector3 point)
    {
        spawnTime = Time.time;

        transform.position = point;
        body.isKinematic = false;

		// Mostly upward, with a small positive drift on X and Z.
		Vector3 dir = new Vector3(UnityEngine.Random.Range(0f, 0.25f), 1f, UnityEngine.Random.Range(0f, 0.25f));
		// The launch speed is a random 2 to 12 along that direction.
		body.velocity = UnityEngine.Random.Range (2f, 12f) * dir;

        animTime = 0;
        animSpeed = UnityEngine.Random.Range(0.5f, 1f);
        active = true;

        mesh.localScale = Vector3.zero;

		// The physical phase lasts a random 0.15 to 0.5 seconds before the flight starts.
		duration = UnityEngine.Random.Range (0.15f, 0.5f);
        transform.localScale = Vector3.one;
    }

    public void Animate(Vector3 coinPos)
    {
        mesh.Rotate(Vector3.right, Time.deltaTime * 180);

        mesh.localScale = Vector3.Lerp(mesh.localScale, Vector3.one, Time.deltaTime * 15);

		// Adds a downward force of 1000 per second, scaled by frame time, on top of gravity.
		body.AddForce (Vector3.down * 1000f * Time.deltaTime);
        if (Time.time - spawnTime > duration)
        {
            // animTime is zero only on the first flight frame, which stops physics and records
            // where the flight starts.
            if (animTime == 0)
            {
                body.isKinematic = true;
                startPos = transform.position;
            }
            Vector3 nextPos = Vector3.Lerp(startPos, coinPos, flyCurve.Evaluate(animTime));
            float scale = scaleCurve.Evaluate(animTime);

            mesh.localScale = new Vector3(scale, scale, scale);
            
            transform.position = nextPos;

            // animSpeed is the flight time in seconds, so with 0.5 the coin arrives in half a
            // second.
            animTime += Time.deltaTime / animSpeed;
            if (animTime >= 1)
            {
                gameObject.SetActive(false);
                active = false;
                
                // The coin is hidden and marked inactive first, and the manager then removes it
                // and adds its value.
                Singleton<CoinManager>.Instance.OnCoinAdded(this);
            }
        }

    }
}
