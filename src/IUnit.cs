/// <summary>
/// Unit contract: damage reports remaining hit points out, plus state queries.
/// </summary>
public interface IUnit
{
    void TakeDamage(float damage , out float hitpoints);
    bool isImmortal();
    bool isAttack();
    bool IsDead();
    UnitBelong GetBelong();
}
