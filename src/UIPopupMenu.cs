/*
 * Show and Hide change three things that must stay in step: the time scale, the InputManager
 * interactable flag and the panel's active state. currentShow tracks that state for isShow. Awake
 * connects the open, close, resume and home buttons, and null-checks each one so a scene can leave
 * any of them unset. Resume and close share a single handler.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pause panel that freezes time and input while shown, with resume and a home button that leads
/// to the menu with time running again.
/// </summary>
public class UIPopupMenu : Accessible<UIPopupMenu>
{
    [Header("Reference UI")]
    [SerializeField] private RectTransform       pointerSwitcher;
    [Header("Reference Buttons")]
    [SerializeField] private Button              pointerButtonHome;
    [SerializeField] private Button              pointerButtonResume;
    [SerializeField] private UIAnimationButton   pointerButtonOpen;
    [SerializeField] private Button              pointerButtonClose;
    private bool                                 currentShow;

    //=======================================================================
    public bool isShow { get { return currentShow; } }
    //=======================================================================
    private void Awake()
    {
        if (pointerButtonHome != null)
        {
            pointerButtonHome.onClick.AddListener(OnClickHome);
        }
    
        if (pointerButtonResume != null)
        {
            pointerButtonResume.onClick.AddListener(OnClickClose);
        }

        if (pointerButtonOpen != null)
        {
            pointerButtonOpen.onClick.AddListener(OnClickOpen);
        }

        if (pointerButtonClose != null)
        {
            pointerButtonClose.onClick.AddListener(OnClickClose);
        }
    }
    //=======================================================================
    private void Start()
    {
        pointerSwitcher.gameObject.SetActive(false);
    }
    //=======================================================================
    public void Show()
    {
        CheckLanguage();
        currentShow = true;
        // Scaled-time waits stop while this is 0, but real-time waits such as the one in
        // UIAnimationButton keep running.
        Time.timeScale = 0;
        InputManager.current.isInteractable = false;
        pointerSwitcher.gameObject.SetActive(true);
    }
    //=======================================================================
    public void Hide()
    {
        // Restores normal speed by setting 1, not a saved earlier value.
        Time.timeScale = 1; 
        pointerSwitcher.gameObject.SetActive(false);
        InputManager.current.isInteractable = true;
        currentShow = false;
    }
    //=====================================================================================
    private void OnClickHome()
    {
        // Hide runs first so time is moving again before the transition's scaled-time text
        // coroutine and the menu scene start.
        Hide();
        GameObject loaderInstance = Instantiate(Resources.Load("UIPopupTransition")) as GameObject;
        loaderInstance.GetComponent<UIPopupTransition>().Transit(GameManager.SCENE_MENU);
    }

    //=====================================================================================
    private void OnClickOpen()
    {
        Show();
    }
    //=====================================================================================
    private void OnClickClose()
    {
        Hide();
    }
    //=====================================================================================
       private void CheckLanguage()
    {
        // Captions are refreshed on every Show, so the current language applies each time the
        // panel opens.
        if (Singleton<GameManager>.current.language == Language.Rus)
        {
            pointerButtonHome.GetComponentInChildren<Text>().text     = "Выйти";
            pointerButtonResume.GetComponentInChildren<Text>().text   = "Вернуться";
        }
        else
        {
            pointerButtonHome.GetComponentInChildren<Text>().text     = "Quit";
            pointerButtonResume.GetComponentInChildren<Text>().text   = "Resume";
        }
    }

}
