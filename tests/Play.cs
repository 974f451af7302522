using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the example's scene as its loop does: clicks, keys and frames of game time.
/// </summary>
static class Play
{
	public const float FrameTime = 1f / 30;

	public static void NewGame(int seed = 1)
	{
		PlayerPrefs.DeleteAll();
		Random.InitState(seed);
		Scene.Build();
	}

	public static void Click(string name)
	{
		Object.FindObjectsOfType<Button>().Single(b => b.name.Replace("(Clone)", "") == name).onClick.Invoke();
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
