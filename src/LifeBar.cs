/*
 * Shows lives as hearts. Awake makes capacity hidden copies of heartPrefab under this transform,
 * hides the prefab itself, and fills up to maxLives. Setting lives shows the first lives hearts
 * and hides the rest.
 */
using UnityEngine;

public class LifeBar : MonoBehaviour {

	public GameObject heartPrefab;
	public int capacity = 10;
	public int maxLives = 5;
	public int lives {
		get {
			return _lives;
		} set {
			_lives = value;
			for (int i = 0; i < capacity; i++) {
				hearts[i].SetActive(i < _lives);
			}
		}
	}

	int _lives;
	GameObject[] hearts;

	void Awake () {
		hearts = new GameObject[capacity];
		for (int i = 0; i < capacity; i++) {
			GameObject go = Instantiate(heartPrefab);
			go.transform.SetParent(transform);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.gameObject.SetActive(false);
			hearts[i] = go;
		}
		heartPrefab.SetActive(false);
		Restore();
	}

	public void SetMaxLives(int l) {
		// Raising the maximum adds the difference to current lives, so 3 of 5 becomes 5 of 7.
		// Lowering it leaves lives unchanged.
		int d = l - maxLives;
		if (d > 0) {
			lives += d;
		}
		maxLives = l;
	}

	public void Restore() {
		lives = maxLives;
	}
}
