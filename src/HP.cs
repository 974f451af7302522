/*
 * Tracks hit points and shows them as a bar scaled on x by amount / maxAmount. The object turns
 * each frame to face away from the player.
 */
using UnityEngine;

public class HP : MonoBehaviour {

	public Transform bar;
	public float maxAmount = 10;

	float _amount;

	public float amount {
		get {
			return _amount;
		} set {
			// Clamped at zero: 3 minus 5 leaves 0, so the bar never flips negative.
			_amount = Mathf.Max(value, 0);
			float r = _amount / maxAmount;
			bar.localScale = new Vector3(r, 1 , 1);
		}
	}

	public void Restore() {
		amount = maxAmount;
	}

	void Update () {
		transform.rotation = Quaternion.LookRotation(transform.position - Singleton<Player>.Instance.transform.position, Vector3.up);
	}
	
	void Awake () {
		Restore();
	}
}
