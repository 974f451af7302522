/*
 * Checks the generic pool on a bare scene. Two disabled coin prefabs, worth 1 and 5, feed a pool
 * of three. Picks alternate between the prefabs and activate the clones. A full pool yields null,
 * a clone that is deactivated again is handed out again, and DisableAll deactivates every
 * instance.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PoolTests
{
	static Coin Prefab(int value)
	{
		var go = new GameObject("Coin" + value);
		var coin = go.AddComponent<Coin>();
		coin.value = value;
		go.SetActive(false);
		return coin;
	}

	[Fact]
	public void HandsOutActiveClonesOfEachPrefabInTurnThenNull()
	{
		Host.NewScene();
		Host.EndScene();
		var pool = new Pool<Coin>(new[] { Prefab(1), Prefab(5) }, 3);

		Assert.All(pool.instances, c => Assert.False(c.gameObject.activeSelf));
		Coin a = pool.Pick(), b = pool.Pick(), c = pool.Pick();
		Assert.Equal(new[] { 1, 5, 1 }, new[] { a.value, b.value, c.value });
		Assert.True(a.gameObject.activeSelf && b.gameObject.activeSelf && c.gameObject.activeSelf);
		Assert.Equal("Coin1(Clone)", a.name);
		Assert.Null(pool.Pick());

		b.gameObject.SetActive(false);
		Assert.Same(b, pool.Pick());
		pool.DisableAll();
		Assert.All(pool.instances, x => Assert.False(x.gameObject.activeSelf));
	}
}
