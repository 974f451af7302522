using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// prefabs and instances have only private setters and nothing in this class sets them.
/// </summary>
public class Pool<T> where T : Behaviour
{
	public T[] prefabs { get; private set; }
	public List<T> instances { get; private set; }

	private int index;
}
