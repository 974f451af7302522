/*
 * Pooled projectile. Shoot cancels any pending timer from earlier use, resets position, velocity,
 * spin and trail, and schedules Disable after 3 seconds. On collision the bullet hides itself,
 * then tells an IBulletHit target and plays that target's hit effect, or plays a spark otherwise.
 */
using UnityEngine;

public class Bullet : BodyBehaviour {

    public TrailRenderer trail;
    public Effect spark;

    public void Shoot( Vector3 vel, Vector3 start)
    {
        CancelInvoke();
        transform.position = start;
        body.velocity = vel;
        body.angularVelocity = Vector3.zero;
        trail.Clear();
        Invoke("Disable", 3);
    }

    void Disable()
    {
        gameObject.SetActive(false);
    }

    void OnCollisionEnter(Collision collision)
    {
        gameObject.SetActive(false);
        IBulletHit hit = collision.gameObject.GetComponent<IBulletHit>();
        // Effects are placed at the first contact point and aligned with its normal.
        ContactPoint contact = collision.contacts[0];
        if (hit != null)
        {
            hit.OnBulletHit(this);
            hit.bulletHitEffect.Play(contact.point, contact.normal);
        }
        else
        {
            
            spark.Play(contact.point, contact.normal);
        }
    }
}
