/// <summary>
/// Task identifiers; the only value declared is None.
/// </summary>
public enum Task
{
    None,
}
