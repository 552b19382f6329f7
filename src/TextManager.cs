/*
 * Holds a text prefab reference set in the Inspector and exposes two public methods taking either
 * a string, or a caption with a string array.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextManager : Accessible<TextManager>
{
    #region Referece Prefabs------------------------------------

    [Header("Reference Prefabs")]
    [SerializeField]
    private GameObject prefabText;

    #endregion-----------------------------------------------------

    private void Start()
    {

    }

    public void AddTextTask(string caption, string[] tasks)
    {

    }

    public void AddText(string text)
    {

    }

}
