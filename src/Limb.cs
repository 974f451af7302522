/*
 * Handles one body part that bullets can hit. Init records the joint's angular motions, the local
 * pose and the parent, and puts the starting mesh at the front of damageStates. Damage lowers the
 * limb's lives, reports the hit to its Humanoid, and swaps meshes by threshold. ReapOff frees
 * every joint axis; Resore puts back the mesh, parent, pose and joint limits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Limb : BodyBehaviour, IBulletHit {

	[Serializable]
	public class DamageState {
		public int livesThreshold;
		public Mesh mesh;
	}

	public AudioClip damageSound;
	public Transform center;
	public LimbType type;
	public bool canBeRippedOff;
	public List<DamageState> damageStates;
	public float lives;
	public int xpPerHit = 1;
	public Effect bulletHitEffect;
	public float maxLives = 5;
	public float damagePerHit = 1;

	ConfigurableJoint joint;
	MeshFilter mf;
	bool ripped;
	Vector3 localPos;
	Vector3 localEuler;
	ConfigurableJointMotion zMotion;
	ConfigurableJointMotion xMotion;
	ConfigurableJointMotion yMotion;
	Transform parent;

	Effect IBulletHit.bulletHitEffect {
		get {
			return bulletHitEffect;
		}
	}

	public Humanoid humanoid { get; private set; }

	public void SetHumanoid(Humanoid h) {
		humanoid = h;
	}

	public override void Init () {
		base.Init();
		mf = GetComponentInChildren<MeshFilter>(true);
		joint = GetComponent<ConfigurableJoint>();
		if (joint) {
			zMotion = joint.angularZMotion;
			xMotion = joint.angularXMotion;
			yMotion = joint.angularYMotion;
		}
		localPos = transform.localPosition;
		localEuler = transform.localEulerAngles;
		parent = transform.parent;
		lives = maxLives;
		// The inserted state keeps the default threshold of 0, and Resore reads its mesh back from
		// index 0.
		damageStates.Insert(0, new DamageState {mesh = mf.sharedMesh });
	}

	public void ReapOff() {
		if (joint == null) {
			return;
		}
		joint.xMotion = ConfigurableJointMotion.Free;
		joint.yMotion = ConfigurableJointMotion.Free;
		joint.zMotion = ConfigurableJointMotion.Free;
		joint.angularXMotion = ConfigurableJointMotion.Free;
		joint.angularYMotion = ConfigurableJointMotion.Free;
		joint.angularZMotion = ConfigurableJointMotion.Free;
		body.isKinematic = false;
		ripped = true;
	}

	public void Explode() {
		gameObject.SetActive(false);
	}

	public void Resore() {
		mf.sharedMesh = damageStates[0].mesh;
		ripped = false;
		transform.SetParent(parent);
		transform.localPosition = localPos;
		transform.localEulerAngles = localEuler;
		if (joint) {
			// Linear axes are locked again, while the angular axes get the motions saved in Init.
			joint.xMotion = ConfigurableJointMotion.Locked;
			joint.yMotion = ConfigurableJointMotion.Locked;
			joint.zMotion = ConfigurableJointMotion.Locked;
			joint.angularXMotion = xMotion;
			joint.angularYMotion = yMotion;
			joint.angularZMotion = zMotion;
		}
		lives = maxLives;
	}

	public void Damage(float damage, Vector3 point, bool bullet = false) {
		// A ripped-off limb takes no further damage.
		if (ripped) {
			return;
		}
		lives -= damage;
		// The Humanoid receives damagePerHit plus the damage. With the default of 1 and a gun
		// damage of 0.5, the limb loses 0.5 but the HP loses 1.5.
		humanoid.OnLimbDamage(damagePerHit + damage, this, point, bullet);
		Sound.Play(damageSound, .6f);
		// Every state whose threshold is at or above lives is applied in list order, so the last
		// match wins. With thresholds [0, 3, 1] and lives 2, only the 3 state applies.
		foreach (DamageState ds in damageStates) {
			if (lives <= ds.livesThreshold) {
				mf.sharedMesh = ds.mesh;
			}
		}
	}

	void IBulletHit.OnBulletHit(Bullet b) {
		// Bullet hits use the player's current gun damage and the bullet's position as the hit
		// point.
		Damage(Singleton<Player>.Instance.gun.stats.damage, b.transform.position, true);
	}
}
