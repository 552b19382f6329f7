/// <summary>
/// Camera modes declared as plain values: None, Gameplay and Cinematic.
/// </summary>
public enum CameraMode
{
    None,
    Gameplay,
    Cinematic,
}
