/*
 * A perk subclass adding nothing, so it keeps all base Perk behaviour.
 */
using UnityEngine;

public class FreezingBullets : Perk 
{

}
