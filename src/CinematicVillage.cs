/*
 * Plays a scripted village cutscene started by ShowCinematic. After timed pauses it sets cinematic
 * mode, lights the fire objects, switches to a fixed camera view and places the Obscure object and
 * the hero face to face. It then shows two dialog lines in the current language. When the dialog
 * ends, it fades the start image in and loads the menu scene through a transition popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class CinematicVillage : MonoBehaviour, ICinematic
{
    [Header("Reference Camera & Cinematic")]
    [SerializeField]
    private CameraCinematic pointerCamera;
    [SerializeField]
    private Image pointerStartFade;
    [Header("Reference Switcher")]
    [SerializeField]
    private GameObject pointerObscure;
    [SerializeField]
    private List<GameObject> pointerFire;
    [Header("Reference Points")]
    [SerializeField]
    private Transform pointObscure;
    [SerializeField]
    private Transform pointHero;

    private Unit pointerHeroSkeleton;

    private void Start()
    {
    }

    public void ShowCinematic()
    {
        StartCoroutine(RunCinematic());
    }

    private IEnumerator RunCinematic()
    {
        yield return new WaitForSeconds(2.0f);

        Accessible<CameraManager>.current.SetCameraMode(CameraMode.Cinematic);

        yield return new WaitForSeconds(1.5f);

        for (int i = 0; i < pointerFire.Count; i++)
        {
            pointerFire[i].gameObject.SetActive(true);
        }

        Accessible<CameraManager>.current.SwitchToCamera(pointerCamera.data);
     
        pointerObscure.gameObject.SetActive(true);
        pointerObscure.transform.position = pointObscure.position;

        Unit unitHero = Accessible<UnitManager>.current.GetOwnUnits();

        // The navigation agent is stopped and disabled before the hero is moved, so it neither
        // resumes its path nor overrides the new position.
        unitHero.navigationAgent.ResetPath();
        unitHero.navigationAgent.Stop();
        unitHero.navigationAgent.enabled = false;

        unitHero.transform.position = pointHero.position;
        // The hero is placed at pointHero first, then each object turns toward the other.
        unitHero.transform.LookAt(pointerObscure.transform);
        pointerObscure.transform.LookAt(unitHero.transform);

        yield return new WaitForSeconds(1.0f);

        // Russian text is used only for Language.Rus; any other language gets the English lines.
        // Both lines are passed before waiting on WaitForEnd.
        string[] dialog = Singleton<GameManager>.current.language == Language.Rus ? Localization.DIALOG_VILLAGE_RUS : Localization.DIALOG_VILLAGE_ENG;

        Accessible<DialogManager>.current.ShowText(DialogPersons.Obscure, Singleton<GameManager>.current.language == Language.Rus ? "Тень" : "Obscure", dialog[0]);
        Accessible<DialogManager>.current.ShowText(DialogPersons.Obscure, Singleton<GameManager>.current.language == Language.Rus ? "Тень" : "Obscure", dialog[1]);

        yield return Accessible<DialogManager>.current.WaitForEnd();

        pointerStartFade.CrossFadeAlpha(1.0f, 4.0f, false);

        // Waits 5.5 s, longer than the 4 s alpha fade, so the fade completes before the transition
        // popup is created.
        yield return new WaitForSeconds(3.5f + 2.0f);

        GameObject popup = Instantiate(Resources.Load("UIPopupTransition")) as GameObject;
        popup.GetComponent<UIPopupTransition>().Transit(GameManager.SCENE_MENU);
    }

}
