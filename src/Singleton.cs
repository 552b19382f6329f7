using UnityEngine;

/// <summary>
/// The one instance of T, kept across scene loads: the scene's own if it has one, else created on
/// first use.
/// </summary>
public class Singleton<T> : Accessible<T> where T : MonoBehaviour
{
    #region Public Properties---------------------------------------

    public static new T current
    {
        get
        {
            T instance = Accessible<T>.current;

            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }

            DontDestroyOnLoad(instance.gameObject);

            return instance;
        }
    }

    #endregion-----------------------------------------------------
}
