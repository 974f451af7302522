/*
 * Owns the zombie pool and the list of living zombies. Spawn takes a pooled zombie, resets it,
 * records it, and hands it to the portal for its landing jump. Kill removes it and raises
 * onZombieKilled, which WaveManager uses to detect a cleared wave. Prepare resets every pooled
 * instance and leaves it inactive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ZombieManager : Singleton<ZombieManager>
{
    public UnityEvent onZombieKilled;
    public List<Zombie> activeZombies { get; private set; }

    public Zombie[] prefabs;

    private Pool<Zombie> zombiePool;

    public int poolSize = 10;

    protected override void OnAwake()
    {
        activeZombies = new List<Zombie>(poolSize);
        zombiePool = new Pool<Zombie>(prefabs, poolSize);
    }

    public void Spawn(ZombiePortal portal)
    {
        var zombie = zombiePool.Pick();

        // With nothing from the pool, nothing spawns, yet the calling portal still reduces its
        // capacity.
        if (zombie != null)
        {
            zombie.Ressurect();

            activeZombies.Add(zombie);

            portal.SpawnZombie(zombie);
        }
    }

    public void Kill(Zombie zombie)
    {
        activeZombies.Remove(zombie);

        onZombieKilled.Invoke();
    }

    public void Prepare()
    {
        foreach (var zom in zombiePool.instances)
        {
            zom.Ressurect();
            zom.gameObject.SetActive(false);
        }

        activeZombies.Clear();
    }
}
