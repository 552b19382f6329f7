/// <summary>
/// Side a unit belongs to; Unit and UIViewerHero compare it against Hero.
/// </summary>
public enum UnitBelong
{
	None,
	Neutral,
	Hero,
	Enemy,
}
