/*
 * Lists buyable items: UpdatePerks redraws existing tiles, adds a tile for each unlocked,
 * non-infinite, non-passive perk not yet listed, and shows the empty title when there are no
 * tiles.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopPanel : MonoBehaviour
{
	public Transform container;
	public GameObject emptyTitle;
	public ShopTile tilePrefab;

	private List<ShopTile> tiles = new List<ShopTile>();
	/// <summary>
	/// Remembers perks that have a tile, so repeat calls add no duplicates.
	/// </summary>
	private List<Perk> perksInShop = new List<Perk>();

	void Start()
	{
		tilePrefab.gameObject.SetActive(false);
	}

	public void UpdatePerks()
	{
		foreach (var tile in tiles)
		{
			tile.LoadPerk(tile.perk);
		}

		var perks = FindObjectsOfType<Perk>();
		foreach (var perk in perks)
		{
			if (!perk.infinite && !perk.passive && perk.unlocked && !perksInShop.Contains(perk))
			{
				var tile = Instantiate(tilePrefab);

				// Start turns the prefab off and clones copy that, so each clone is switched on.
				tile.gameObject.SetActive(true);
				tile.LoadPerk(perk);
				tile.transform.SetParent(container);
				tile.transform.localPosition = Vector3.zero;
				tile.transform.localScale = Vector3.one;
				tile.transform.localRotation = Quaternion.identity;

				tiles.Add(tile);
				perksInShop.Add(perk);
			}
		}

		emptyTitle.SetActive(tiles.Count == 0);
	}
}
