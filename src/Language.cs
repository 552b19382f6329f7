/// <summary>
/// Language choices, declared as the two values Rus and Eng.
/// </summary>
public enum Language
{
    Rus,
    Eng,
}
