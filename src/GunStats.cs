/*
 * Holds a gun's tunable values as a ScriptableObject asset. Gun reads them on each shot and frame,
 * and GunStatsPanel overwrites them with upgrade values.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Gun Stats")]
public class GunStats : ScriptableObject {
	public Recoil recoil;
	public bool autoFire;
	public float headShotAim;
	public int magCapacity = 30;
	public float reloadTime = 1;
	public float crossHairRadius = .5f;
	public float bulletSpeed = 100;
	public float aimSpeed = 5;
	public float fireRate = .5f;
	public float damage = .5f;
	public float stability = 1;
}
