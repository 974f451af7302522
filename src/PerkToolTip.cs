/*
 * A component whose Show method is empty and does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PerkToolTip : MonoBehaviour 
{
	public void Show()
	{

	}
}
