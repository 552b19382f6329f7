using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Defeat popup that appears two seconds after the hero unit is unregistered. It offers
/// resurrection at the fallen hero's position or a return to the menu. OnUnitUnregister saves the
/// hero's position and type, then starts a coroutine that calls Show. Show sets the captions,
/// blocks input and turns on the panel. Resurrection spawns an effect and a new hero there, and
/// then Hide gives input back.
/// </summary>
public class UIPopupDefeat : Accessible<UIPopupMenu>
{
    [Header("Reference UI")]
    [SerializeField] private RectTransform       pointerSwitcher;
    [Header("Reference Buttons")]
    [SerializeField] private UIAnimationButton   pointerButtonResurection;
    [SerializeField] private UIAnimationButton   pointerButtonQuit;
    [Header("Reference Hero")]
    [SerializeField] private GameObject          prefabHeroPeasant;
    [SerializeField] private GameObject          prefabHeroSkeleton;
    [SerializeField] private GameObject          effectRessurection;
    private TypeStats                            statType;
    /// <summary>
    /// Stays at the origin until a hero has been unregistered.
    /// </summary>
    private Vector3                              position = Vector3.zero;
    //=======================================================================
    private void Awake()
    {
        if (pointerButtonResurection != null)
        {
            pointerButtonResurection.onClick.AddListener(OnClickResurection);
        }

        if (pointerButtonQuit != null)
        {
            pointerButtonQuit.onClick.AddListener(OnClickQuit);
        }

        // Every unregistered unit reaches the handler, but only heroes bring up the popup.
        Accessible<UnitManager>.current.OnUnitUnregister += OnUnitUnregister;
    }
    //=======================================================================
    private void Start()
    {
        // The panel starts hidden until the hero falls.
        pointerSwitcher.gameObject.SetActive(false);
    }
    //=======================================================================
    public void Show()
    {
        CheckLanguage();
        // Input is blocked while the panel is shown, but time keeps running, unlike in the pause
        // panel.
        InputManager.current.isInteractable  = false;
        pointerSwitcher.gameObject.SetActive(true);
      
    }
    //=======================================================================
    public void Hide()
    {
        pointerSwitcher.gameObject.SetActive(false);
        InputManager.current.isInteractable = true;
    }
    //=======================================================================
    private void OnClickResurection()
    {
        // Uses the position and type saved when the hero was unregistered.
        Ressurection(position, statType);
        Hide();
    }
    //=======================================================================
    private void OnClickQuit()
    {
        GameObject loaderInstance = Instantiate(Resources.Load("UIPopupTransition")) as GameObject;
        loaderInstance.GetComponent<UIPopupTransition>().Transit(GameManager.SCENE_MENU);
    }
    //=======================================================================
    private void OnUnitUnregister(Unit unit)
    {
        if (unit.belong == UnitBelong.Hero)
        {
            position = unit.transform.position;
            statType = unit.type;
            // WaitForSeconds counts scaled time, so the two-second delay stops while
            // Time.timeScale is 0.
            StartCoroutine(Wait());
        }
    }
    //=======================================================================
    private void Ressurection(Vector3 position, TypeStats type)
    {
        Instantiate(effectRessurection, position, Quaternion.identity);
        // The choice follows the stored statType field: PeasantObscure gets the peasant prefab and
        // any other type gets the skeleton.
        if(statType == TypeStats.PeasantObscure)
        {
            Instantiate(prefabHeroPeasant, position, Quaternion.identity);
        }
        else
        {
            Instantiate(prefabHeroSkeleton, position, Quaternion.identity);
        }
    }
    //=======================================================================
    //Coroutines
    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(2f);
        Show();
    }
    //=======================================================================
    //Helpers
    private void CheckLanguage()
    {
        // Captions are set on every Show, so a language change made earlier applies at the next
        // defeat.
        if (Singleton<GameManager>.current.language == Language.Rus)
        {
            pointerButtonResurection.GetComponentInChildren<Text>().text = "Воскреснуть";
            pointerButtonQuit.GetComponentInChildren<Text>().text        = "Выход";
        }
        else
        {
            pointerButtonResurection.GetComponentInChildren<Text>().text = "Ressurection";
            pointerButtonQuit.GetComponentInChildren<Text>().text        = "Quit";
        }
    }
}
