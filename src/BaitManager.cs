/*
 * Places PersonBait objects from a pool. PlaceBait picks one, moves it, revives it and lists it in
 * activeBaits, and RemoveBait drops it from the list. HasActiveBaits reports whether any listed
 * bait is both active and not dead. The pool and list are created in OnAwake, so calls must come
 * after it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaitManager : Singleton<BaitManager> {

    public PersonBait[] prefabs;
    Pool<PersonBait> pool;
    public int poolSize = 10;
    public List<PersonBait> activeBaits {get; private set;}

    public bool HasActiveBaits()
    {
        foreach(PersonBait bait in activeBaits)
        {
            if(bait.gameObject.activeSelf && !bait.dead)
                return true;
        }
        return false;
    }

    protected override void OnAwake()
    {
        pool = new Pool<PersonBait>(prefabs, poolSize);
        activeBaits = new List<PersonBait>(poolSize);

        
    }

    public void PlaceBait(Vector3 pos)
    {
        PersonBait bait = pool.Pick();
        bait.transform.position = pos;
        bait.Ressurect();
        activeBaits.Add(bait);
        
        
    }

    public void RemoveBait(PersonBait b)
    {
        activeBaits.Remove(b);   
    }
    
}
