/// <summary>
/// Contract for an object that shows a cinematic when asked.
/// </summary>
public interface ICinematic
{
    void ShowCinematic();
}
