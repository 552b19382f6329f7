/// <summary>
/// Unit types; each ordinal selects a row in UnitStats' default table.
/// </summary>
public enum TypeStats
{
    None,

    Peasant,
    Keeper,
    PeasantObscure,
    Warrior,
    SkeletonObscure,
    Paladin,
    Ogr,
}
