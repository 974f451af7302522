/*
 * Runs a ragdoll enemy. Init gathers child limbs and links each one back to this object, and limb
 * damage drains the shared HP. Kill drops a coin burst, turns off the animator and agent,
 * unparents the limbs as free rigidbodies flung away from the gun, and schedules Hide after 5 s.
 * Hide calls Ressurect to reattach and restore the limbs, then deactivates the object so it can be
 * reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Humanoid : BodyBehaviour {

	public bool walking;
	public AudioClip killSound;
	public List<Limb> limbs;
	public HP hp;
	public Transform center;
	public NavMeshAgent agent;

	protected Animator anim;

	int walkingID;

	public bool dead { get; private set; }

	public override void Init () {
		walkingID = Animator.StringToHash("walking");
		base.Init();
		limbs = new List<Limb>(GetComponentsInChildren<Limb>());
		foreach (Limb limb in limbs) {
			limb.SetHumanoid(this);
		}
		body = GetComponentInChildren<Rigidbody>();
		anim = GetComponent<Animator>();
	}
	
	/// <summary>
	/// Prefers a living limb of the requested type, then any living limb, and falls back to the
	/// body center.
	/// </summary>
	public Vector3 GetLimbPoint(LimbType type) {
		foreach (Limb limb in limbs) {
			if(limb.type == type && limb.lives > 0) {
				return limb.center.position;
			}
		}
		foreach (Limb limb in limbs) {
			if(limb.lives > 0) {
				return limb.center.position;
			}
		}
		return center.position;
	}
	
	protected virtual void Update () {
		walking = agent.velocity.sqrMagnitude > .1f;
		anim.SetBool(walkingID, walking);
	}

	public void SetDestination(Vector3 dest) {
		// Coroutines cannot start on an inactive object, so the request is dropped in that case.
		if (gameObject.activeSelf) {
			StartCoroutine(WaitForAgent(dest));
		}
	}

	IEnumerator WaitForAgent(Vector3 dest) {
		// Waits until the agent is enabled and placed on the NavMesh before asking it to path.
		while (!agent.isOnNavMesh || !agent.enabled) {
			yield return null;
		}
		agent.SetDestination(dest);
	}

	public virtual void Ressurect() {
		gameObject.SetActive(true);
		// Cancels a pending Hide, so a timer left by an earlier Kill cannot hide a revived enemy.
		CancelInvoke("Hide");
		hp.Restore();
		hp.gameObject.SetActive(true);
		foreach (Limb limb in limbs) {
			limb.Resore();
		}
		anim.enabled = true;
		SetKinematic(true);
		dead = false;
		walking = false;
	}

	public void SetKinematic (bool k) {
		foreach (Limb limb in limbs) {
			if (!k) {
				// Limbs are only unparented when going physical; Limb.Resore puts them back under
				// their parent.
				limb.transform.SetParent(null);
			}
			limb.body.isKinematic = k;
		}
	}

	public void Hide () {
		Ressurect();
		gameObject.SetActive(false);
	}

	public virtual void OnLimbDamage(float damage, Limb limb, Vector3 point, bool bullet) {
		if (dead) {
			return;
		}
		hp.amount -= damage;
		if (hp.amount <= 0) {
			Kill();
		}
	}

	public virtual void Kill() {
		if (dead) {
			return;
		}
		Singleton<CoinManager>.Instance.Burst(1, center.position, CoinValue.Coin_5);
		dead = true;
		anim.enabled = false;
		SetKinematic(false);
		agent.enabled = false;
		hp.gameObject.SetActive(false);
		Vector3 gunPose = Singleton<Player>.Instance.gun.transform.position;
		foreach (Limb limb in limbs) {
			// Each limb is pushed with a force of 1500 to 3000 along the direction from the gun to
			// the limb.
			limb.body.AddForce((limb.transform.position - gunPose).normalized * Random.Range(1500, 3000));
			limb.body.AddTorque(Random.rotationUniform.eulerAngles * Random.Range(600, 1600));
		}
		Invoke("Hide", 5);
		Sound.Play(killSound, 1);
	}
}
