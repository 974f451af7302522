/*
 * A perk subclass whose use override is empty and skips the base call.
 */
using UnityEngine;

public class AutoReloadPerk : Perk 
{
	public override void OnPerkUsed()
	{
		
	}
}
