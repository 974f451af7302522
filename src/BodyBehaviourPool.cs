/*
 * Asset that wraps a pool of BodyBehaviour prefabs. Pick and DisableAll both create the pool with
 * the set capacity the first time they are used.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "Pool")]
public class BodyBehaviourPool : ScriptableObject {

    public BodyBehaviour[] prefabs;
    Pool<BodyBehaviour> pool;
    public int capacity = 10;

    public void Init()
    {
        if(pool == null)
            pool = new Pool<BodyBehaviour>(prefabs, capacity);
    }

    public BodyBehaviour Pick()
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
