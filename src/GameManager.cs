/*
 * Holds the current game language and announces every assignment through OnChangeLanguage; it also
 * defines the menu and main scene names as constants.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameManager : Singleton<GameManager>
{
    #region Public Fields-------------------------------------------

    #region Public Events-------------------------------------------

    /// <summary>
    /// Событие вызывается при измении языка игры
    /// </summary>
    public UnityAction<Language> OnChangeLanguage = (a) => { };

    #endregion-----------------------------------------------------

    public const string SCENE_MENU = "Menu";
    public const string SCENE_MAIN = "Main";

    #endregion-----------------------------------------------------

    #region Private Fields------------------------------------------

    private Language currentLanguage = Language.Eng;

    #endregion-----------------------------------------------------

    #region Public Properties------------------------------------------

    public Language language
    {
        get { return currentLanguage; }
        // Raises the event on every assignment, even when the value is unchanged.
        set
        {
            currentLanguage = value;
            OnChangeLanguage(currentLanguage);
        }
    }

    #endregion-----------------------------------------------------

    #region MonoBehaviour-------------------------------------------

    private void Awake()
    {
        // Assigns through the property, so only handlers subscribed before this Awake are notified
        // of the initial English setting.
        language = Language.Eng;
    }

    #endregion-----------------------------------------------------
}
