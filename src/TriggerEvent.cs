/*
 * Records the transform of every collider that enters this trigger and reports entries and exits
 * through OnVisible, passing true or false. There is no tag filter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TriggerEvent : MonoBehaviour
{
    #region Public Fields------------------------------------------

    /// <summary>
    /// Вызывается при триггере, если боевая единица появилась в триггере или вышла из него
    /// </summary>
    public UnityAction<Transform, bool> OnVisible = (a, b) => { };

    #endregion-----------------------------------------------------

    /// <summary>
    /// An object with several colliders is added once per collider; Remove takes out one occurrence
    /// per exit.
    /// </summary>
    private List<Transform> currentRegisterTransforms = new List<Transform>();

    #region MonoBehaviour-------------------------------------------

    private void Start()
    {

    }

    private void OnTriggerEnter(Collider unityObject)
    {
        currentRegisterTransforms.Add(unityObject.transform);
        OnVisible(unityObject.transform, true);
    }

    private void OnTriggerExit(Collider unityObject)
    {
        currentRegisterTransforms.Remove(unityObject.transform);
        OnVisible(unityObject.transform, false);
    }

    #endregion-----------------------------------------------------
}
