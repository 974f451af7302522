/*
 * A portal that, once opened, scales in and emits zombies on a timer until its capacity reaches
 * zero, then scales out and deactivates. Each spawn goes through ZombieManager, which calls back
 * SpawnZombie to play a jump. The zombie is placed at startPoint, turned toward the player, lifted
 * along jumpCurve with its agent off, then released to look for bait. The interval is redrawn as
 * spawnRate plus or minus up to half a second after each spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombiePortal : MonoBehaviour
{
    public AudioClip jumpSound;
    public AudioClip landSound;

    public Transform portalImage;

    public AnimationCurve jumpCurve;

    public Transform startPoint;

    public float jumpSpeed;

    public float jumpHeight = 6;

    /// <summary>
    /// Zombies still to spawn; WaveManager sets it, and Update spawns only while it is above zero.
    /// </summary>
    public int capacity = 0;

    float lastSpawnTime;

    public float spawnRate;

    /// <summary>
    /// The current interval; with spawnRate 1 it lies between 0.5 and 1.5 seconds.
    /// </summary>
    float currenSpawnRate;

    public void SpawnZombie(Zombie z)
    {
        StartCoroutine(SpawnRoutine(z));
        lastSpawnTime = Time.time;
    }

    public void Prepare()
    {
        currenSpawnRate = spawnRate + Random.Range(-0.5f, 0.5f);
    }

    IEnumerator SpawnRoutine(Zombie z)
    {
        Sound.Play(jumpSound, 0.25f);

        z.transform.position = startPoint.position;

        z.Ressurect();
        var angles = startPoint.eulerAngles;
        angles.y = Quaternion.LookRotation(Singleton<Player>.Instance.transform.position - startPoint.position, Vector3.up).eulerAngles.y;
        z.transform.eulerAngles = angles;

        // The agent stays disabled during the jump so it does not move the zombie while its height
        // is set by hand; RemainingDistance returns its cached value meanwhile.
        z.agent.enabled = false;

        var t = 0f;

        while(t < 1)
        {
            Vector3 pos = z.transform.position;
            // Only the height changes: startPoint's y plus jumpCurve(t) times jumpHeight, over
            // about one second.
            pos.y = (startPoint.position + Vector3.up * jumpCurve.Evaluate(t) * jumpHeight).y;
            z.transform.position = pos;

            yield return null;

            t += Time.deltaTime;
        }

        z.agent.enabled = true;
        z.LookForBait();

        Sound.Play(landSound, 0.25f);
    }

    void Update()
    {
        // Spawning and the spinning image pause while the player is not active.
        if (Singleton<Player>.Instance.active && capacity > 0)
        {
            portalImage.Rotate(Vector3.forward * Time.deltaTime * 160);

            if (Time.time - lastSpawnTime >= currenSpawnRate)
            {
                Spawn();
            }
        }
    }

    public void Spawn()
    {
        lastSpawnTime = Time.time;

        Singleton<ZombieManager>.Instance.Spawn(this);

        // Capacity drops even when the pool had no zombie to give.
        capacity--;

        currenSpawnRate = spawnRate + Random.Range(-0.5f, 0.5f);

        if(capacity <= 0)
        {
            StartCoroutine(Closing());
        }
    }

    public void Spawn(float delay)
    {
        StartCoroutine(SpawnDelay(delay));
    }

    IEnumerator SpawnDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        Spawn();
    }

    public void Open()
    {
        // Cancels a Closing left from earlier use, which would otherwise deactivate the reopened
        // portal.
        StopAllCoroutines();

        Prepare();

        gameObject.SetActive(true);
        StartCoroutine(Opening());
        // The spawn timer counts from the moment the portal opens.
        lastSpawnTime = Time.time;
    }

    IEnumerator Opening()
    {
        var t = 0f;
        while (t < 1)
        {
            // Grows from zero to full scale over about one second.
            transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, t);
            yield return null;
            t += Time.deltaTime;
        }
    }

    IEnumerator Closing()
    {
        var t = 0f;
        while (t < 1)
        {
            transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, t);
            yield return null;
            t += Time.deltaTime;
        }

        // Deactivating ends Update, so the portal does nothing until it is opened again.
        gameObject.SetActive(false);
    }
}
