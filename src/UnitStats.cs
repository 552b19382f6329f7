/*
 * Supplies per-type unit stats. StatsData holds a type's base values. UnitStats copies the row for
 * its TypeStats into mutable fields that Unit changes during play, and keeps the row as
 * currentStatsData, which serves as the maxima and as the input to CalculateDamage and SetLevelUp.
 */
using UnityEngine;

[System.Serializable]
public struct StatsData
{
    public float Speed;
    public float Damage;
    public int Armor;
    public float HitPoints;
    public int Mana;
    public int Level;
    public string Name;

    public StatsData(float speed, float damage, int armor, float hitPoints, int mana, int level, string name)
    {
        Speed = speed;
        Damage = damage;

        Armor = armor;
        HitPoints = hitPoints;
        Mana = mana;
        Level = level;

        Name = name;
    }
}

[System.Serializable]
public class UnitStats 
{
	public float speed;
	public float damage;
    public int armor;
	public float hitPoints;
	public int mana;
    public int level;
    public string name;

    public StatsData currentStatsData;

    /// <summary>
    /// Indexed by (int)TypeStats, so the rows follow the enum order; a new enum value needs a row
    /// at the same position.
    /// </summary>
    static StatsData[] defaultStats =
    {
        new StatsData(2.0f , 15.0f , 1 , 60.0f  , 0   , 1 , "Being"),
        new StatsData(2.3f , 15.0f , 2 , 120.0f , 0   , 1 , "Peasant"),
        new StatsData(2.3f , 55.0f , 3 , 200.0f , 0   , 1 , "Keeper"),
        new StatsData(3.2f , 65.0f , 3 , 450.0f , 0   , 1 , "Obscure"),
        new StatsData(2.6f , 60.0f , 5 , 100.0f , 0   , 1 , "Warrior"),
        new StatsData(3.2f , 100.0f , 7 , 860.0f , 140 , 1 , "Obscure Skeleton"),
        new StatsData(2.9f , 120.0f , 7 , 800.0f , 50 , 1 , "Paladin"),
        new StatsData(2.2f , 75.0f  , 3 , 600.0f , 0   , 1 , "Ogr"),
    };

    public UnityEngine.Events.UnityAction<int> OnUnitLevelUp = (a) => { };

    public UnitStats(TypeStats type)
    {
        // StatsData is a struct, so this copies the row, and later changes never touch the shared
        // table.
        this.currentStatsData = defaultStats[(int)type];

        this.speed = currentStatsData.Speed;
        this.damage = currentStatsData.Damage;
        this.armor = currentStatsData.Armor;
        this.hitPoints = currentStatsData.HitPoints;
        this.mana = currentStatsData.Mana;
        this.level = currentStatsData.Level;
        this.name = currentStatsData.Name;
    }

    /// <summary>
    /// Рассчитать насколько будет урон юниту с этими статистиками существующему на карте
    /// </summary>
    /// <param name="armor"> Броня юнита атакуемого </param>
    /// <param name="level"> Уровень юнита атакуемого </param>
    /// <returns></returns>
    public float CalculateDamage(float armor, int level)
    {
        // Attacker's base damage times its base level, divided by the target's armor times its
        // level; an Obscure Skeleton hitting a Warrior deals 100 × 1 / (5 × 1) = 20.
        return currentStatsData.Damage * currentStatsData.Level / (armor * level);
    }

    public void SetLevelUp()
    {
        // Raises the base Level that CalculateDamage multiplies by, so level 2 doubles outgoing
        // damage; the level field is left unchanged.
        this.currentStatsData.Level++;

        this.OnUnitLevelUp.Invoke(this.currentStatsData.Level);
    }
}
