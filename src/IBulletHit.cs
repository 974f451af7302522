/// <summary>
/// Implementers receive OnBulletHit with the Bullet and expose a bulletHitEffect.
/// </summary>
public interface IBulletHit
{
    void OnBulletHit(Bullet b);

    Effect bulletHitEffect { get; }
}
