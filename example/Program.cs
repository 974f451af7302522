/*
 * Builds the scene, then runs one command per line of standard input until input ends or the
 * application quits. show prints the active UI through Lines, which refills shown with each listed
 * button in order. click N therefore refers to the numbers from the latest show, while click NAME
 * searches every live button. key holds a key for one frame, and wait advances whole frames of
 * FrameTime.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the scene, then runs the commands read from standard input.
/// </summary>
public static class Program
{
	const float FrameTime = 1f / 30;
	/// <summary>
	/// Buttons in the order the last show listed them: index 0 is the one printed as [1].
	/// </summary>
	static List<Button> shown = new List<Button>();

	public static void Main()
	{
		bool quit = false;
		Application.quitting += () => quit = true;
		Scene.Build();
		string line;
		while (!quit && (line = Console.ReadLine()) != null)
		{
			// "click Start Game" gives "click" and "Start Game": only the first space separates.
			string[] words = line.Trim().Split(' ', 2);
			string argument = words.Length > 1 ? words[1].Trim() : "";
			switch (words[0])
			{
				case "show":
					shown.Clear();
					foreach (string l in Lines(UI.Instance.transform))
						Console.WriteLine(l);
					foreach (TextMesh message in UnityEngine.Object.FindObjectsOfType<TextMesh>())
						Console.WriteLine("Message: " + message.text);
					break;
				case "click":
					Click(argument);
					break;
				case "key":
					if (Enum.TryParse(argument, out KeyCode key))
					{
						Input.Press(key);
						Host.Frame(FrameTime);
						Input.Release(key);
					}
					else
						Console.WriteLine("No key " + argument + "; keys: " + string.Join(", ", Enum.GetNames(typeof(KeyCode))));
					break;
				case "wait":
					float seconds = float.Parse(argument, CultureInfo.InvariantCulture);
					// wait 0.5 runs Math.Round(0.5 * 30) = 15 frames; less than 1/60 s rounds to
					// none.
					for (int i = 0; i < Math.Round(seconds / FrameTime) && !quit; i++)
						Host.Frame(FrameTime);
					break;
				case "quit":
					Application.Quit();
					break;
				default:
					Console.WriteLine("Commands: show, click N or NAME, key NAME, wait SECONDS, quit");
					break;
			}
		}
		// The end of input also quits the application.
		if (!quit)
			Application.Quit();
	}

	static void Click(string argument)
	{
		// A number takes the single button at that place in shown, provided it is still active; 0
		// or a negative number takes none and reports no button. Other text matches by name with
		// (Clone) removed, so two clones of one template can only be told apart by number.
		Button[] buttons = int.TryParse(argument, out int n)
			? shown.Skip(n - 1).Take(n >= 1 ? 1 : 0).Where(b => b.gameObject.activeInHierarchy).ToArray()
			: UnityEngine.Object.FindObjectsOfType<Button>().Where(b => Name(b.gameObject) == argument).ToArray();
		if (buttons.Length == 1)
			buttons[0].onClick.Invoke();
		else
			Console.WriteLine(buttons.Length == 0 ? "No button " + argument : "Several buttons " + argument + ": click one by number");
	}

	static string Name(GameObject go)
	{
		return go.name.Replace("(Clone)", "");
	}

	/// <summary>
	/// What an active UI object and its children show; repeated siblings are counted.
	/// </summary>
	static List<string> Lines(Transform t)
	{
		List<string> lines = new List<string>();
		GameObject go = t.gameObject;
		if (!go.activeSelf)
			return lines;
		Button button = go.GetComponent<Button>();
		Image image = go.GetComponent<Image>();
		Text text = go.GetComponent<Text>();
		if (button != null)
		{
			shown.Add(button);
			// shown.Count right after the add is this button's 1-based number, which Click turns
			// back into Skip(n - 1).
			lines.Add("[" + shown.Count + "] " + Name(go));
		}
		else if (image != null && image.type == Image.Type.Filled)
			lines.Add(Name(go) + ": " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
		else if (image != null && image.sprite != null)
			lines.Add(image.sprite.name);
		if (text != null && text.text != "")
			lines.Add(Name(go) + ": " + text.text);

		string last = null;
		int count = 0;
		// The loop runs once past the last child, with child null, to flush the pending run.
		// Consecutive children that each give the same single line merge, so three hearts print
		// "Heart x3"; a child with several lines or none ends the run.
		for (int i = 0; i <= t.childCount; i++)
		{
			List<string> child = i < t.childCount ? Lines(t.GetChild(i)) : null;
			if (child != null && child.Count == 1 && child[0] == last)
			{
				count++;
				continue;
			}
			if (last != null)
				lines.Add(count > 1 ? last + " x" + count : last);
			last = null;
			count = 1;
			if (child != null && child.Count == 1)
				last = child[0];
			else if (child != null)
				lines.AddRange(child);
		}
		return lines;
	}
}
