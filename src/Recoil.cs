/*
 * Per-gun recoil settings. Gun adds the recoil amounts on each shot and uses the stabilization
 * values as per-second lerp rates back to rest.
 */
using System;
using UnityEngine;

[Serializable]
public class Recoil {
	public float crossHairStabilization = 1;
	public float crossHairRecoil = .1f;

	public float verticalRecoilStabilization = 1;
	public float horizontalRecoilStabilization = 1;

	public float verticalRecoil = 1;
	public float horizontalRecoil = 1;
	public float fovRecoil = 5;
}
