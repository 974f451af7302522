/*
 * A perk that spawns its chest with coins unless the chest is animating.
 */
using UnityEngine;

public class GoldDigger : Perk 
{
	public Chest chest;

	public void SpawnChest(Vector3 point, int coins)
	{
		if (!chest.animating)
			chest.Spawn(point, coins);
	}
}
