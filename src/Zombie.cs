/*
 * Drives a pooled NavMesh enemy. After a portal lands it, it heads for the nearest live bait, or
 * for the player when no bait is left, and looks again every second. Each frame, Update switches
 * between walking and attacking and writes that state to the animator's attacking bool. Attack
 * then damages the player or hits the bait. Limb damage builds XP, drops coins and, with the perk,
 * freezes the zombie. Kill reports to ZombieManager, whose event WaveManager uses, then pays the
 * XP. Ressurect clears the per-life state so the instance can be reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Zombie : Humanoid
{
    /// <summary>
    /// Grows with each limb hit, is paid out and shown on Kill, and is reset by Ressurect.
    /// </summary>
    public int xpEarned;

    /// <summary>
    /// Mirrored to the animator every frame; it is cleared whenever the zombie is moving.
    /// </summary>
    public bool attacking;

    public ParticleSystem freezeEffect;

    public int attack = 1;

    /// <summary>
    /// Set by GoForPlayer and cleared when a bait is targeted.
    /// </summary>
    private bool goingForPlayer;

    private int attackingID;

    public override void Init()
    {
        // Hashed once so Update does not hash the string every frame.
        attackingID = Animator.StringToHash("attacking");

        base.Init();

        // Taken after base.Init; Freeze halves it, and Unfreeze and Ressurect restore it.
        defaultSpeed = agent.speed;
    }

    private float defaultSpeed;

    public void SetTagetBait(PersonBait bait)
    {
        goingForPlayer = false;
        targetBait = bait;
        agent.SetDestination(bait.transform.position);

        attacking = false;
    }

    PersonBait targetBait;
    bool frozen = false;

    float lastRemainingDistance;
    /// <summary>
    /// Sums the segment lengths between path corners; for example, corners (0,0,0), (3,0,0) and
    /// (3,0,4) give 3 + 4 = 7. With the agent disabled, no path or a path still pending, it returns
    /// the previous result.
    /// </summary>
    public float RemainingDistance()
    {
        if (!agent.enabled) return lastRemainingDistance;

        NavMeshPath path = agent.path;
        Vector3[] corners = path.corners;

        float remainingDistance = 0.0f;
        if (agent.hasPath && !agent.pathPending && corners.Length > 0)
        {
            Vector3 currentCorner = corners[0];
            for (int i = 1; i < corners.Length; ++i)
            {
                Vector3 nextCorner = corners[i];

                remainingDistance += Vector3.Distance(currentCorner, nextCorner);
                currentCorner = nextCorner;
            }
        }
        else
        {
            remainingDistance = lastRemainingDistance;
        }

        lastRemainingDistance = remainingDistance;

        return remainingDistance;
    }

    protected override void Update()
    {
        base.Update();

        // Squared speed above 1 means moving faster than 1 unit per second.
        walking = agent.velocity.sqrMagnitude > 1;

        if (walking)
        {
            attacking = false;
        }

        anim.SetBool(attackingID, attacking);

        if (agent.enabled)
        {
            if (targetBait != null)
            {
                float distanceToBait = Vector3.Distance(transform.position, targetBait.transform.position);

                // A dead bait sends the zombie to the bait's center and starts a search for
                // another.
                if (targetBait.dead)
                {
                    SetDestination(targetBait.center.position);
                    targetBait = null;
                    attacking = false;
                    LookForBait();
                    return;
                }

                // AttackingBait has no yield on its attack path, so it runs to completion inside
                // this call: it stops the agent in place and sets attacking.
                if (distanceToBait < targetBait.reachRadius)
                {
                    StartCoroutine(AttackingBait());
                }
                else
                {
                    SetDestination(targetBait.transform.position);
                    attacking = false;
                }
            }

            // Within 10 units of the player, the target becomes a point one unit ahead instead of
            // the attack point.
            if (goingForPlayer && CanAttackPlayer())
            {
                agent.SetDestination(transform.position + transform.forward);
                attacking = true;
            }
        }

        // Turns toward the bait if there is one, otherwise toward the player.
        if (attacking)
        {
            LookAtPlayer();
        }
    }

    private bool CanAttackPlayer()
    {
        // Compares squared distance with 10 * 10 to avoid a square root; the reach is 10 units.
        return Vector3.SqrMagnitude(Singleton<Player>.Instance.transform.position - transform.position) < 10 * 10;
    }

    /// <summary>
    /// Player damage takes precedence; the bait is hit only when the player branch does not apply.
    /// </summary>
    public void Attack()
    {
        if (goingForPlayer && CanAttackPlayer())
        {
            Singleton<Player>.Instance.Damage(attack);
        }
        else if(targetBait)
        {
            targetBait.Hit();
        }
    }

    private void LookAtPlayer()
    {
        var target = Singleton<Player>.Instance.transform.position;
        if (targetBait)
        {
            target = targetBait.transform.position;
        }

        // Only yaw changes; pitch and roll keep their current values.
        Vector3 euler = transform.eulerAngles;
        Vector3 destination = Quaternion.LookRotation(target - transform.position).eulerAngles;
        euler.y = Mathf.LerpAngle(euler.y, destination.y, Time.deltaTime * 130);
        transform.eulerAngles = euler;
    }

    /// <summary>
    /// Picks the nearest bait that is not dead, by squared distance. With none, it heads for the
    /// player and schedules itself again after 1 second; the repeats stop once a bait is found.
    /// </summary>
    public void LookForBait()
    {
        var availableBaits = Singleton<BaitManager>.Instance.activeBaits;

        var closestDistance = float.MaxValue;
        var myPos = transform.position;
        PersonBait closestBait = null;
        foreach (var bait in availableBaits)
        {
            if (bait.dead) continue;

            var dist = Vector3.SqrMagnitude(bait.transform.position - myPos);

            if (dist < closestDistance)
            {
                closestBait = bait;
                closestDistance = dist;
            }
        }

        if (closestBait != null)
        {
            SetTagetBait(closestBait);
        }

        if (closestBait == null)
        {
            attacking = false;
            GoForPlayer();
            Invoke("LookForBait", 1);
        }
    }

    private void GoForPlayer()
    {
        goingForPlayer = true;
        SetDestination(Singleton<Player>.Instance.attackPoint.position);
    }

    private IEnumerator AttackingBait()
    {
        if(targetBait == null || targetBait.dead)
        {
            targetBait = null;
            LookForBait();
            yield break;
        }

        attacking = true;

        // Sets the destination to its own position, so the agent stops where it stands.
        agent.SetDestination(transform.position);
    }

    public override void Ressurect()
    {
        base.Ressurect();

        attacking = false;

        xpEarned = 0;

        frozen = false;

        freezeEffect.gameObject.SetActive(false);

        agent.speed = defaultSpeed;

        // Until a path exists, RemainingDistance reports the largest float value.
        lastRemainingDistance = float.MaxValue;
    }

    public override void OnLimbDamage(float damage, Limb limb, Vector3 point, bool bullet = false)
    {
        // A dead zombie ignores further hits, so no more XP, coins or freezes.
        if (dead) return;

        // Freezing needs both the unlocked perk and a bullet hit.
        if (Singleton<PerkManager>.Instance.freezingBullet.unlocked && bullet)
        {
            Freeze();
        }

        base.OnLimbDamage(damage, limb, point, bullet);

        // Read after base damage is applied, so it grows with each hit. For maxLives 3 and
        // xpPerHit 5, the first hit gives 5, the second 10, 15 in total.
        xpEarned += (int)(limb.maxLives - limb.lives) * limb.xpPerHit;

        // Any head hit or destroyed limb drops a Coin_1; a head at exactly zero lives also drops a
        // Coin_10, so a killing head hit drops both.
        if (limb.type == LimbType.Head || limb.lives <= 0)
        {
            Singleton<CoinManager>.Instance.Burst(1, point, CoinValue.Coin_1);
        }

        if (limb.type == LimbType.Head && limb.lives == 0)
        {
            Singleton<CoinManager>.Instance.Burst(1, point, CoinValue.Coin_10);
        }
    }

    public void Freeze()
    {
        // Repeated hits while frozen neither stack the slowdown nor extend its 3 seconds.
        if (frozen) return;
        frozen = true;
        agent.speed = defaultSpeed / 2;
        freezeEffect.gameObject.SetActive(true);
        freezeEffect.Play();
        Invoke("Unfreeze", 3);
    }

    void Unfreeze()
    {
        frozen = false;
        agent.speed = defaultSpeed;
        // Stopping the particles leaves their GameObject active; Ressurect deactivates it.
        freezeEffect.Stop();
    }

    public override void Kill()
    {
        base.Kill();

        // Removes the zombie from the active list and raises onZombieKilled before XP is paid.
        Singleton<ZombieManager>.Instance.Kill(this);

        Singleton<MessageManager>.Instance.Show(transform.position + Vector3.up, "+" + xpEarned + "XP", messageSpeed: 2, duration: 5, color: Color.white);

        Singleton<Level>.Instance.AddXP(xpEarned);

        // With the perk unlocked, each kill has a 1% chance to spawn a chest.
        if ( Singleton<PerkManager>.Instance.goldDigger.unlocked && Random.value < 0.01f)
        {
            Singleton<PerkManager>.Instance.goldDigger.SpawnChest(transform.position, 25);
        }
    }
}
