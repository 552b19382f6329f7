global using GameLanguage = Language;

/// <summary>
/// Supported interface languages.
/// </summary>
public enum Language
{
    Rus,
    Eng,
    Russian = Rus,
}
