using UnityEngine;

public class MessageDrop : MonoBehaviour {

	TextMesh text;
	float duration;
	float timeLeft;
	float speed;

	public float scale = 1;

	/// <summary>
	/// Hides Component.transform with a reference cached in Awake; it is null before Awake.
	/// </summary>
	public new Transform transform { get; private set; }

	void Awake () {
		text = GetComponent<TextMesh>();
		transform = base.transform;
	}

	public void Show(Vector3 point, string msg, float duration, float speed, Color color) {
	}

	public bool Animate() {
		return false;
	}
}
