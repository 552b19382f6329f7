using UnityEngine;

/// <summary>
/// Gives scripts the scene's live instance of T as T.current: looked up on first use, and looked up
/// again once that instance is gone with its scene.
/// </summary>
public class Accessible<T> : MonoBehaviour where T : MonoBehaviour
{
    #region Private Fields------------------------------------------

    private static T currentInstance;

    #endregion-----------------------------------------------------

    #region Public Properties---------------------------------------

    public static T current
    {
        get
        {
            if (currentInstance == null)
            {
                currentInstance = FindObjectOfType<T>();
            }

            return currentInstance;
        }
    }

    #endregion-----------------------------------------------------
}
