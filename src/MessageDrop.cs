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
		transform.position = point;
		text.text = msg;
		text.color = color;
		this.duration = duration;
		this.speed = speed;
		timeLeft = duration;
	}

	/// <summary>
	/// Rises at speed and fades out over duration; returns whether the drop is still up.
	/// </summary>
	public bool Animate() {
		timeLeft -= Time.deltaTime;
		transform.position += Vector3.up * speed * Time.deltaTime;
		Color color = text.color;
		color.a = Mathf.Clamp01(timeLeft / duration);
		text.color = color;
		return timeLeft > 0;
	}
}
