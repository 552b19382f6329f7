/// <summary>
/// Item kinds: None, then Key, Book, Boosts, RingForce, HitPoints, Mana.
/// </summary>
public enum ItemType
{
    None,
    Key,
    Book,
    Boosts,
    RingForce,
    HitPoints,
    Mana,
}
