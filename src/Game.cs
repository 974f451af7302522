/*
 * Starts a round by firing onGameWillBegin, resetting zombies and coins, activating the player and
 * showing the play screen, then firing onGameHasBegan. Listeners therefore reset before anything
 * is activated.
 */
using System;
using UnityEngine;

public class Game : MonoBehaviour 
{
	public static Action onGameWillBegin;
	public static Action onGameHasBegan;
	
	public static void Begin()
	{
		if(onGameWillBegin != null)
			onGameWillBegin();
		
		Singleton<ZombieManager>.Instance.Prepare();
		Singleton<CoinManager>.Instance.Prepare();

		Singleton<Player>.Instance.Activate();
		Singleton<UI>.Instance.playScreen.Show();
		
		if(onGameHasBegan != null)
			onGameHasBegan();
    }
}
