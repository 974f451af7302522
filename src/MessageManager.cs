/*
 * Shows floating text through pooled MessageDrops. Show picks a drop, sets it up and tracks it.
 * Update animates each tracked drop, and once its time is up, deactivates it and stops tracking
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MessageManager : Singleton<MessageManager> {

	public int poolSize = 25;
	public MessageDrop prefab;

	Pool<MessageDrop> pool;
	List<MessageDrop> activeDrops;

	protected override void OnAwake () {
		base.OnAwake();
		// The pool is built from the single prefab with poolSize entries, and the active list is
		// presized to match.
		pool = new Pool<MessageDrop>(new MessageDrop[] { prefab }, poolSize);
		activeDrops = new List<MessageDrop>(poolSize);
	}

	/// <summary>
	/// Shows nothing when every drop of the pool is up.
	/// </summary>
	public void Show(Vector3 point, string msg, float duration, float messageSpeed, Color color) {
		MessageDrop drop = pool.Pick();
		if (drop == null) {
			return;
		}
		drop.Show(point, msg, duration, messageSpeed, color);
		activeDrops.Add(drop);
	}

	void Update () {
		// Iterates backwards so that RemoveAt does not shift the next unvisited drop into the
		// current index.
		for (int i = activeDrops.Count - 1; i >= 0; i--) {
			if (!activeDrops[i].Animate()) {
				activeDrops[i].gameObject.SetActive(false);
				activeDrops.RemoveAt(i);
			}
		}
	}

	public void Prepare() { }
}
