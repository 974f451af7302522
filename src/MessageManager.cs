using System.Collections.Generic;
using UnityEngine;

public class MessageManager : Singleton<MessageManager> {

	public int poolSize = 25;
	public MessageDrop prefab;

	Pool<MessageDrop> pool;
	List<MessageDrop> activeDrops;

	protected override void OnAwake () {
		base.OnAwake();
	}

	public void Show(Vector3 point, string msg, float duration, float messageSpeed, Color color) {
	}

	void Update () {
	}

	public void Prepare() { }
}
