/*
 * A perk that, after the base use step, throws its grenade.
 */
using UnityEngine;

public class GrenadePerk : Perk 
{
	public Grenade grenade;

	public override void OnPerkUsed()
	{
		base.OnPerkUsed();

		grenade.Throw();
	}
}
