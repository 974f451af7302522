/*
 * Asset that wraps a pool of Bullet prefabs. Pick and DisableAll create the pool with the set
 * capacity the first time either is called.
 */
using UnityEngine;

[CreateAssetMenu(menuName="Bullet Pool")]
public class BulletPool : ScriptableObject {

    public Bullet[] prefabs;
    Pool<Bullet> pool;
    public int capacity = 10;
    
    public void Init()
    {
        if(pool == null)
            pool = new Pool<Bullet>(prefabs, capacity);
    }

    public Bullet Pick()
    {
        Init();
        return pool.Pick();
    }
    
    public void DisableAll()
    {
        Init();
        pool.DisableAll();
    }
}
