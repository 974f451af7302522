using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// prefabs and instances are set once, by the constructor; Pick hands out the inactive instances in
/// turn.
/// </summary>
public class Pool<T> where T : Behaviour
{
	public T[] prefabs { get; private set; }
	public List<T> instances { get; private set; }

	private int index;

	/// <summary>
	/// Makes capacity inactive clones, taking the prefabs in turn.
	/// </summary>
	public Pool(T[] prefabs, int capacity)
	{
		this.prefabs = prefabs;
		instances = new List<T>(capacity);
		for (int i = 0; i < capacity; i++)
		{
			T instance = Object.Instantiate(prefabs[i % prefabs.Length]);
			instance.gameObject.SetActive(false);
			instances.Add(instance);
		}
	}

	/// <summary>
	/// Searches round from index for an inactive instance and activates it; null when all are in use.
	/// </summary>
	public T Pick()
	{
		for (int i = 0; i < instances.Count; i++)
		{
			T instance = instances[index];
			index = (index + 1) % instances.Count;
			if (!instance.gameObject.activeSelf)
			{
				instance.gameObject.SetActive(true);
				return instance;
			}
		}
		return null;
	}

	public void DisableAll()
	{
		foreach (T instance in instances)
			instance.gameObject.SetActive(false);
	}
}
