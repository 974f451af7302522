/*
 * Places one bait at this object's position when the scene starts.
 */
using UnityEngine;

public class BaitSpawner : MonoBehaviour {
	void Start () {
        Singleton<BaitManager>.Instance.PlaceBait(transform.position);
	}
}
