/// <summary>
/// Dialog speaker identifiers: None, then Skeleton, Peasant and Obscure.
/// </summary>
public enum DialogPersons
{
    None,
    Skeleton,
    Peasant,
    Obscure,
}
