/*
 * Publishes this object's T component as Instance on Awake, then calls OnAwake.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour 
{
	public static T Instance { get; private set; }

	private void Awake()
	{
		Instance = GetComponent<T>();
		OnAwake();
	}

	protected virtual void OnAwake()
	{
		// clear
	}
}
