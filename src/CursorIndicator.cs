/// <summary>
/// Cursor indicator states, one for idle and one for attack.
/// </summary>
public enum CursorIndicator
{
    Idle,
    Attack,
}
