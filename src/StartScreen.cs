/*
 * The title screen: starting begins the game, and Escape or exit quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartScreen : Screen 
{
	public void StartGame()
	{
		Game.Begin();
	}

	public void ExitGame()
	{
		Application.Quit();
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ExitGame();
		}
	}
}
