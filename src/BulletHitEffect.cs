/*
 * Plays the configured sound at a bullet's position when it hits, and exposes a serialized effect
 * read-only; hitting never triggers that effect here.
 */
using UnityEngine;

public class BulletHitEffect : MonoBehaviour, IBulletHit
{
    public AudioClip sound;
    public Effect _bulletHitEffect;
    public Effect bulletHitEffect
    {
        get
        {
            return _bulletHitEffect;
        }
    }

    public void OnBulletHit(Bullet b)
    {
        // Uses the bullet's current position, so the sound plays where the bullet is at impact.
        AudioSource.PlayClipAtPoint(sound, b.transform.position);
    }}
