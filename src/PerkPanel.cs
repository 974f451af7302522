/*
 * Builds one tile for each perk found in the scene at start, parenting it under this panel with a
 * reset transform, then hides the prefab. UpdatePerks redraws every tile from its own perk, so the
 * shown state follows the latest level and purchases.
 */
using UnityEngine;
using System.Collections.Generic;

public class PerkPanel : MonoBehaviour
{
	public PerkTile tilePrefab;

	private List<Perk> addedPerks = new List<Perk>();
	private List<PerkTile> tiles = new List<PerkTile>();

	private void Start()
	{
		Perk[] perks = FindObjectsOfType<Perk>();
		foreach (var p in perks)
		{
			PerkTile tile = Instantiate(tilePrefab);
			tile.LoadPerk(p);
			tile.transform.SetParent(transform);
			tile.transform.localScale = Vector3.one;
			tile.transform.localPosition = Vector3.zero;
			tile.transform.localRotation = Quaternion.identity;

			addedPerks.Add(p);
			tiles.Add(tile);
		}

		tilePrefab.gameObject.SetActive(false);
	}

	public void UpdatePerks()
	{
		foreach (var tile in tiles)
		{
			tile.LoadPerk(tile.perk);
		}
	}
}
