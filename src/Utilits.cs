using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Helpers for pointer checks over the UI and for finding a component by its interface.
/// </summary>
public static class Utilits
{
    #region Public methods------------------------------------------

    /// <summary>
    /// True while the pointer is over any UI graphic.
    /// </summary>
    public static bool IsPointerOver(EventSystem eventSystem)
    {
        return RaycastPointer(eventSystem).Count > 0;
    }

    /// <summary>
    /// UI graphics under the pointer on the given layer, topmost first.
    /// </summary>
    public static List<RaycastResult> Raycast(EventSystem eventSystem, int layer)
    {
        return RaycastPointer(eventSystem).FindAll(result => result.gameObject.layer == layer);
    }

    /// <summary>
    /// The object's component that implements T, or null.
    /// </summary>
    public static T GetInterface<T>(GameObject target) where T : class
    {
        return target != null ? target.GetComponent<T>() : null;
    }

    #endregion-----------------------------------------------------

    #region Private methods-----------------------------------------

    private static List<RaycastResult> RaycastPointer(EventSystem eventSystem)
    {
        var pointer = new PointerEventData(eventSystem) { position = Input.mousePosition };
        var results = new List<RaycastResult>();

        eventSystem.RaycastAll(pointer, results);

        return results;
    }

    #endregion-----------------------------------------------------
}
