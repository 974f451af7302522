/*
 * Runs the sequence of zombie waves. When the game begins, it picks portals from a pool and places
 * them on distinct random spawn points. Each portal gets a share of the wave's zombie total. It
 * listens for kills and ends the wave once no portal has capacity left and no zombie is active. It
 * then shows two real-time messages of 2 seconds each and starts the next configured wave, or past
 * the end of the array builds a harder one from the previous wave. Player death stops the pending
 * steps and resets the wave index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WaveManager : MonoBehaviour
{
    [System.Serializable]
    public class Wave
    {
        public int portalsAmount;
        public int zombiesKilled { get; set; }
        /// <summary>
        /// Seconds between spawns at each portal; ZombiePortal adds a random offset of up to half a
        /// second either way.
        /// </summary>
        public float spawnRate = 1;
        /// <summary>
        /// Split across portals as floor(total / portals) + 1 each; for example, 10 zombies over 3
        /// portals gives 4 per portal, 12 in all.
        /// </summary>
        public int totalZombieAmount;
    }

    public Wave[] waves;

    public ZombiePortal portalPrefab;
    public Transform[] portalSpawnPoints;
    public Text waveText;

    private Pool<ZombiePortal> portalPool;

    private List<ZombiePortal> spawnedPortals = new List<ZombiePortal>();

    private Wave activeWave;

    /// <summary>
    /// Spawn points taken in the current wave, so no two portals share one; it is cleared at the
    /// start of every wave.
    /// </summary>
    private List<Transform> occupiedSpawnPoints;

    /// <summary>
    /// Zero-based; the on-screen labels add one.
    /// </summary>
    public int waveIndex = 0;

    private void Awake()
    {
        occupiedSpawnPoints = new List<Transform>(portalSpawnPoints.Length);
        // The pool is sized to the number of spawn points, one per possible portal.
        portalPool = new Pool<ZombiePortal>(new ZombiePortal[] { portalPrefab }, portalSpawnPoints.Length);
    }

    // Start is called before the first frame update
    void Start()
    {
        Singleton<Player>.Instance.onDeath.AddListener(OnDeath);
        Singleton<ZombieManager>.Instance.onZombieKilled.AddListener(OnZombieKilled);
        Game.onGameHasBegan += StartFirstWave;
    }

    /// <summary>
    /// True from StartWave until the clear is detected; kills while it is false are ignored, so
    /// FinishCurrentWave starts once per wave.
    /// </summary>
    bool waveActive = false;

    private void OnDeath()
    {
        waveActive = false;
        // Cancels a pending FinishCurrentWave, so a dead player's run does not advance to another
        // wave.
        StopAllCoroutines();
        waveIndex = 0;
    }

    private void StartFirstWave()
    {
        // Cancels a FinishCurrentWave left from a previous run, so it cannot start a wave over
        // this one.
        StopAllCoroutines();
        // Set before StartWave, so the first wave's label reads 1 however the last run ended.
        waveIndex = 0;
        StartWave(waves[0]);
    }

    private void OnZombieKilled()
    {
        if (waveActive)
        {
            bool allPortalsEmpty = true;
            foreach (var portal in spawnedPortals)
            {
                // Capacity counts zombies the portal has yet to spawn, so zero means that portal
                // is done.
                if (portal.capacity > 0)
                {
                    allPortalsEmpty = false;
                }
            }

            // ZombieManager removes the zombie before raising the event, so the last kill already
            // sees a count of zero here.
            if (allPortalsEmpty && Singleton<ZombieManager>.Instance.activeZombies.Count == 0)
            {
                waveActive = false;
                StartCoroutine(FinishCurrentWave());
            }
        }
    }

    public void StartWave(Wave wave)
    {
        // Earlier portals are not deactivated here; each one closes itself when its capacity
        // reaches zero.
        spawnedPortals.Clear();

        occupiedSpawnPoints.Clear();

        waveText.text = "第 " + (waveIndex + 1) + "波";

        activeWave = wave;

        activeWave.zombiesKilled = 0;

        for (var i = 0; i < wave.portalsAmount; i++)
        {
            // If the pool yields nothing, this portal is skipped and the wave runs with fewer
            // portals.
            var portal = portalPool.Pick();

            if (portal)
            {
                var safeCheck = 0;
                // Redraws at random until it finds a free point; after more than 100 tries it
                // gives up and reuses an occupied point.
                Transform selectedSpawn = portalSpawnPoints[Random.Range(0, portalSpawnPoints.Length)];
                while (occupiedSpawnPoints.Contains(selectedSpawn))
                {
                    selectedSpawn = portalSpawnPoints[Random.Range(0, portalSpawnPoints.Length)];
                    safeCheck++;
                    if (safeCheck > 100)
                    {
                        Debug.LogError("WTF");
                        break;
                    }
                }
                

                spawnedPortals.Add(portal);

                portal.transform.position = selectedSpawn.position;

                portal.gameObject.SetActive(true);
                occupiedSpawnPoints.Add(selectedSpawn);
                portal.capacity = (int)(wave.totalZombieAmount / (float)wave.portalsAmount) + 1;
                portal.spawnRate = wave.spawnRate;
                portal.Open();
                // The first zombie comes after a random 0.3 to 1 second delay; the portal's own
                // Update times the rest.
                portal.Spawn(Random.Range(0.3f, 1f));
            }
        }

        waveActive = true;
    }

    IEnumerator FinishCurrentWave()
    {
        waveText.text = "清除第 " + (waveIndex + 1) + " 波";
        // Real-time waits, so a changed time scale does not stretch these pauses.
        yield return new WaitForSecondsRealtime(2);

        // waveIndex is not incremented yet, so + 2 names the coming wave.
        waveText.text = "准备迎接第 " + (waveIndex + 2) + " 波";
        yield return new WaitForSecondsRealtime(2);

        Wave nextWave = null;
        waveIndex++;

        if (waveIndex >= waves.Length)
        {
            // For example, a last wave of 3 portals, rate 1 and 20 zombies yields 4 portals, rate
            // 0.9 and 23 zombies.
            var nextAmount = activeWave.portalsAmount + 1;
            var nextSpawnRate = activeWave.spawnRate - 0.1f;

            // The portal count is capped at the spawn point count; the Min with 2 only bounds the
            // rate from above, so the rate keeps falling by 0.1 each wave.
            nextAmount = Mathf.Min(nextAmount, portalSpawnPoints.Length);
            nextSpawnRate = Mathf.Min(nextSpawnRate, 2);

            nextWave = new Wave()
            {
                portalsAmount = nextAmount,
                spawnRate = nextSpawnRate,
                totalZombieAmount = activeWave.totalZombieAmount + 3,
            };
        }
        else
        {
            // Wave N plays waves[N - 1].
            nextWave = waves[waveIndex];
        }

        StartWave(nextWave);
    }
}
