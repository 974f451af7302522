/*
 * Asset that creates one copy of a particle prefab on first use and then replays all of its
 * particle systems at a requested point, optionally facing a given direction. The same copy is
 * reused, so a new Play moves an effect that is still playing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Effect")]
public class Effect : ScriptableObject {

    public ParticleSystem effectPrefab;
    ParticleSystem[] effects;
    Transform effectTransform;
    [System.NonSerialized]
    bool inited = false;

    void Init()
    {
        if(inited)
            return;
        var copy = Instantiate(effectPrefab);
        inited = true;
        effectTransform = copy.transform;
        effects = copy.GetComponentsInChildren<ParticleSystem>();
    }

    public void Play(Vector3 pos)
    {
        Init();
        effectTransform.position = pos;
        foreach(var e in effects)
        {
            // Each child system was collected separately, so each is played without its children.
            e.Play(false);
        }
    }
    
    public void Play(Vector3 pos, Vector3 forward)
    {
        Init();
        effectTransform.position = pos;
        effectTransform.forward = forward;
        foreach(var e in effects)
        {
            e.Play(false);
        }
    }
}
