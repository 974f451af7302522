using UnityEngine;

public class AimController : MonoBehaviour
{
	/// <summary>
	/// Hides Component.transform with a cached copy that Awake fills in.
	/// </summary>
	public Transform transform {get; private set;}

	public LimbType targetLimb = LimbType.Body;
    [Range(0,1)]
    public float headShotChance = 1;

    public bool canAim = true;
    public float advanceAmount;
    public float speed;

    Vector3 currentAimOffset;
    Vector3 targetAimOffset;

    float targetLimbChangeTimer;
    float targetLimbChangeRate;

	void Awake()
	{
		transform = base.transform;
	}

    void Update()
    {
        if(headShotChance < 1)
        {
            targetLimbChangeTimer += Time.deltaTime;
            if(targetLimbChangeTimer > targetLimbChangeRate)
            {
                // Random.Range with ints excludes the upper bound, so this draws 0 to 3 and casts
                // it to LimbType, then redraws until it differs from the current limb.
                LimbType nextTargetLimb = (LimbType)Random.Range(0, 4);
                while (targetLimb == nextTargetLimb)
                    nextTargetLimb = (LimbType)Random.Range(0, 4);

                // With chance headShotChance the head, otherwise the rerolled limb.
                if(Random.value < headShotChance)
                {
                    targetLimb = LimbType.Head;
                }
                else
                {
                    targetLimb = nextTargetLimb;
                }
                targetLimbChangeTimer = 0;
                // The next change comes after a random 0.3 to 1.5 seconds.
                targetLimbChangeRate = Random.Range(0.3f, 1.5f);
            }
        }
        else
        {
            targetLimb = LimbType.Head;
        }
    }

	public void Aim(Zombie target)
	{
        if (!canAim)
            return;

        currentAimOffset = Vector3.Lerp(currentAimOffset, targetAimOffset, Time.deltaTime * 2f);

        targetAimOffset.x = Random.Range(-1f, 1f);
        targetAimOffset.y = Random.Range(-1f, 1f);
        targetAimOffset.z = Random.Range(-1f, 1f);

        // The lead equals the zombie's velocity times advanceAmount times distance divided by
        // aimSpeed. For example, with advanceAmount 0.5, distance 10 and aimSpeed 5 the lead time
        // is 1, so a zombie moving (2,0,0) is aimed at 2 units ahead of its limb.
        Vector3 aimPoint = target.GetLimbPoint(targetLimb) + target.agent.velocity * (advanceAmount * Vector3.Distance(target.transform.position, transform.position) / Singleton<Player>.Instance.gun.stats.aimSpeed);
        Quaternion nextRotation = Quaternion.LookRotation(aimPoint - transform.position, Vector3.up);
		// A larger aimSpeed gives a larger interpolation step per frame, so the turn is faster.
		transform.rotation = Quaternion.Lerp(transform.rotation, nextRotation, Time.deltaTime * Singleton<Player>.Instance.gun.stats.aimSpeed);
    }
}
