/*
 * Keeps every registered unit in one of three lists by its belong value: Hero, Enemy or Neutral.
 * RegisterUnit adds a unit only once and raises OnUnitRegister only on that first add;
 * UnregisterUnit removes it and raises OnUnitUnregister on every call. Other components subscribe
 * to these two events to track heroes, count down targets or switch models. Counts per group and
 * the most recently added hero can also be read.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class UnitManager : Accessible<UnitManager>
{
    #region Public Fields------------------------------------------

    /// <summary>
    /// Вызывается при удалении юнита с поля боя. Удаление юнита происходит при его смерти.
    /// </summary>
    public UnityAction<Unit> OnUnitUnregister = (a) => { };
    /// <summary>
    /// Вызывается при добавлении любого юнита на поле боя
    /// </summary>
    public UnityAction<Unit> OnUnitRegister = (a) => { };

    #endregion-----------------------------------------------------

    /// <summary>
    /// Heroes, enemies and neutral units; a unit is in at most one list, chosen by its belong
    /// value.
    /// </summary>
    private List<Unit> currentOwnUnitGroup = new List<Unit>();
    private List<Unit> currentHostileUnitGroup = new List<Unit>();
    private List<Unit> currentOtherUnitGroup = new List<Unit>();

    #region MonoBehaviour-------------------------------------------

    private void Start()
    {

    }

    #endregion-----------------------------------------------------

    #region Public methods------------------------------------------

    /// <summary>
    /// Добавление юнита на поле боя
    /// </summary>
    public void RegisterUnit(Unit unit)
    {
        // A null unit is ignored without a log, unlike in UnregisterUnit.
        if (unit == null)
        {
            return;
        }

        AddUnitToGroup(unit);
    }

    /// <summary>
    /// Удаление юнита с поля боя
    /// </summary>
    public void UnregisterUnit(Unit unit)
    {
        if (unit == null)
        {
            Debug.Log("[UnitManager.cs:36] Parametr <Unit> is Null!");
            return;
        }

        // A unit with belong None is in no list, so nothing is removed.
        switch (unit.belong)
        {
            case UnitBelong.Hero:
                currentOwnUnitGroup.Remove(unit);
                break;
            case UnitBelong.Enemy:
                currentHostileUnitGroup.Remove(unit);
                break;
            case UnitBelong.Neutral:
                currentOtherUnitGroup.Remove(unit);
                break;
        }

        // Raised even when the unit was not in any list, so subscribers can see a unit more than
        // once.
        OnUnitUnregister(unit);
    }

    /// <summary>
    /// Возвращает количество действующих юнитов
    /// </summary>
    public int GetCountActiveUnits(UnitBelong belong)
    {
        var result = 0;

        // None, or any value without a case, gives 0.
        switch (belong)
        {
            case UnitBelong.Hero:
                result = currentOwnUnitGroup.Count;
                break;
            case UnitBelong.Enemy:
                result = currentHostileUnitGroup.Count;
                break;
            case UnitBelong.Neutral:
                result = currentOtherUnitGroup.Count;
                break;
        }

        return result;
    }

    /// <summary>
    /// Возвращает последний юнит из группы юнитов игрока.
    /// </summary>
    public Unit GetOwnUnits()
    {
        // Needs at least one registered hero; on an empty list, LINQ's Last throws
        // InvalidOperationException.
        return currentOwnUnitGroup.Last();
    }

    #endregion-----------------------------------------------------

    #region Private methods-----------------------------------------

    private void OnUnitDead(Unit unit)
    {
        // Forwards to UnregisterUnit.
        UnregisterUnit(unit);
    }

    private void AddUnitToGroup(Unit unit)
    {
        // Units with belong None are never stored and never announced.
        if (unit.belong == UnitBelong.None)
        {
            return;
        }

        switch (unit.belong)
        {
            case UnitBelong.Hero:
                // The Contains check keeps duplicates out, so repeated registration raises
                // OnUnitRegister only once per unit.
                if (!currentOwnUnitGroup.Contains(unit))
                {
                    currentOwnUnitGroup.Add(unit);
                    OnUnitRegister(unit);
                }
                break;
            case UnitBelong.Enemy:
                if (!currentHostileUnitGroup.Contains(unit))
                {
                    currentHostileUnitGroup.Add(unit);
                    OnUnitRegister(unit);
                }
                break;
            case UnitBelong.Neutral:
                if (!currentOtherUnitGroup.Contains(unit))
                {
                    currentOtherUnitGroup.Add(unit);
                    OnUnitRegister(unit);
                }
                break;
        }
    }

    #endregion-----------------------------------------------------
}
