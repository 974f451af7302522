using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the example's scene as its loop does: clicks, keys and frames of game time.
/// </summary>
static class Play
{
	public const float FrameTime = 1f / 30;

	/// <summary>
	/// A new scene over the given saved progress, e.g. "coins", 100.
	/// </summary>
	public static void NewGame(params object[] saved)
	{
		PlayerPrefs.DeleteAll();
		for (int i = 0; i < saved.Length; i += 2)
			PlayerPrefs.SetInt((string)saved[i], (int)saved[i + 1]);
		Random.InitState(1);
		Scene.Build();
	}

	public static void Click(string name, Component under = null)
	{
		Object.FindObjectsOfType<Button>().Single(b => b.name.Replace("(Clone)", "") == name && (under == null || b.transform.IsChildOf(under.transform))).onClick.Invoke();
	}

	public static void Key(KeyCode key)
	{
		Input.Press(key);
		Host.Frame(FrameTime);
		Input.Release(key);
	}

	public static void Wait(float seconds)
	{
		for (int i = 0; i < seconds / FrameTime; i++)
			Host.Frame(FrameTime);
	}

	public static string Text(string name)
	{
		return Object.FindObjectsOfType<Text>().Single(t => t.name == name).text;
	}
}

static class Waiting
{
	/// <summary>
	/// Runs frames until the condition holds, for at most the given game seconds.
	/// </summary>
	public static bool Until(System.Func<bool> condition, float seconds = 60)
	{
		for (float t = 0; t < seconds && !condition(); t += Play.FrameTime)
			Host.Frame(Play.FrameTime);
		return condition();
	}

	/// <summary>
	/// The first zombie that has jumped out of its portal and walks.
	/// </summary>
	public static Zombie Landed()
	{
		Zombie zombie = null;
		Until(() => (zombie = ZombieManager.Instance.activeZombies.FirstOrDefault(z => z.agent.enabled && !z.dead)) != null);
		return zombie;
	}
}
