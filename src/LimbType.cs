/// <summary>
/// Limb categories; a Zombie drops extra coins when a Head limb is hit.
/// </summary>
public enum LimbType
{
    Head,
    Body,
    Arm,
    Leg,
}
