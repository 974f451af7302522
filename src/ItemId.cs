/// <summary>
/// Three item identifiers, implicitly numbered 0, 1 and 2 in order.
/// </summary>
public enum ItemId
{
    item1,
    item2,
    item3,
}
