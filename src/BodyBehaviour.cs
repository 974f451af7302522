/*
 * Base for pooled physics objects that caches the transform and Rigidbody. Because of its flag,
 * Init runs once even if a pool calls it before Awake.
 */
using UnityEngine;

public class BodyBehaviour : MonoBehaviour {
    public Transform transform {get; private set;}
    public Rigidbody body {get; protected set;}

    bool inited = false;

    public virtual void Init()
    {
        if(inited)
            return;

        transform = base.transform;
        body = GetComponent<Rigidbody>();

        inited = true;
    }

    void Awake()
    {
        Init();
    }
}
