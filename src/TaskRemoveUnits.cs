/*
 * Waits until every unit in pointerUnits has been unregistered from UnitManager, then starts the
 * cinematic on pointerCinematic.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TaskRemoveUnits : MonoBehaviour
{
    #region Public Fields------------------------------------------

    public UnityAction OnTaskUnitRemove = () => { };

    #endregion-----------------------------------------------------

    #region Reference----------------------------------------------

    [Header("Reference")]
    [SerializeField]
    private List<Transform> pointerUnits;
    [SerializeField]
    private GameObject pointerCinematic;

    #endregion-----------------------------------------------------

    private int counter;

    private void Start()
    {
        UnitManager.current.OnUnitUnregister += OnUnitUnregister;

        // The count starts at the list size; with an empty list, the first unregistration of any
        // unit meets the condition.
        counter = pointerUnits.Count;
    }

    private void OnUnitUnregister(Unit unit)
    {
        for (int i = 0; i < pointerUnits.Count; i++)
        {
            // Units are matched by transform; a transform listed twice counts twice.
            if (pointerUnits[i] == unit.transform)
            {
                counter--;
            }
        }

        // Once the count reaches zero, each further unregistration tries again until an ICinematic
        // is found.
        if (counter <= 0)
        {
            var cinematic = Utilits.GetInterface<ICinematic>(pointerCinematic);
            if (cinematic != null)
            {
                // Unsubscribing before starting the cinematic keeps it from starting twice.
                UnitManager.current.OnUnitUnregister -= OnUnitUnregister;
                cinematic.ShowCinematic();
            }
        }
    }
}
