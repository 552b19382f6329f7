/*
 * Main menu that connects three animated buttons to starting the game, quitting, and switching
 * between Russian and English. Awake subscribes to the GameManager's language event and then sets
 * Russian. OnChangeLanguage rewrites the Play and Quit captions whenever that event fires. Start
 * adds the click listeners, and Play spawns a transition popup from Resources that loads the main
 * scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class UIMenu : MonoBehaviour
{
    [Header("Reference Buttons")]
    [SerializeField] private UIAnimationButton   pointerButtonPlay;
    [SerializeField] private UIAnimationButton   pointerButtonQuit;
    [SerializeField] private UIAnimationButton   pointerButtonLanguage;
    [Header("Reference Sprites")]
    [SerializeField] private List<Sprite>        pointerSprites;
    //===================================================================
    private void Awake()
    {
        // Subscribing comes before the assignment, so if setting the language raises the event,
        // this menu already receives it.
        Singleton<GameManager>.current.OnChangeLanguage += OnChangeLanguage;
        Singleton<GameManager>.current.language = Language.Rus;
    }
    //===================================================================
    private void OnDestroy()
    {
        // GameManager outlives the menu scene, so its event lets go of this menu.
        Singleton<GameManager>.current.OnChangeLanguage -= OnChangeLanguage;
    }
    //===================================================================
    private void Start()
    {
        // The null checks let a scene leave any of the buttons unassigned.
        if (pointerButtonPlay != null)
        {
            pointerButtonPlay.onClick.AddListener(OnClickPlay);
        }
        if (pointerButtonQuit != null)
        {
            pointerButtonQuit.onClick.AddListener(OnClickQuit);
        }
        if(pointerButtonLanguage != null)
        {
            pointerButtonLanguage.onClick.AddListener(OnClickChangeLanguage);
        }
    }
    //===================================================================
    private void OnClickPlay()
    {
        // Loads the UIPopupTransition prefab by name from a Resources folder. The instance
        // survives the scene change and removes itself after loading.
        GameObject loaderInstance = Instantiate(Resources.Load("UIPopupTransition")) as GameObject;
        loaderInstance.GetComponent<UIPopupTransition>().Transit(GameManager.SCENE_MAIN);
    }
    //===================================================================
    private void OnClickQuit()
    {
        Application.Quit();
    }
    //===================================================================
    private void OnClickChangeLanguage()
    {
        // Switches between the two languages. Sprite index 0 is shown for Russian and index 1 for
        // English, so pointerSprites needs at least two entries.
        if(Singleton<GameManager>.current.language == Language.Rus)
        {
            Singleton<GameManager>.current.language           = Language.Eng;
            // The flag image must be the first child of the language button.
            pointerButtonLanguage.transform.GetChild(0).GetComponent<Image>().sprite = pointerSprites[1];
        }
        else
        {
            Singleton<GameManager>.current.language           = Language.Rus;
            pointerButtonLanguage.transform.GetChild(0).GetComponent<Image>().sprite = pointerSprites[0];
        }
       
    }
    //==================================================================
    //Callback

    //==================================================================
    private void OnChangeLanguage(Language lang)
    {
        // Any language other than Rus gets the English captions.
        if(lang == Language.Rus)
        {
            pointerButtonPlay.GetComponentInChildren<Text>().text = "Новая Игра";
            pointerButtonQuit.GetComponentInChildren<Text>().text = "Выход";
        }
        else
        {
            pointerButtonPlay.GetComponentInChildren<Text>().text = "New Game";
            pointerButtonQuit.GetComponentInChildren<Text>().text = "Quit";
        }
    }
}
