/*
 * Runs a timed cutscene when ShowCinematic is called. It switches to cinematic mode, places the
 * Obscure object and the unit from GetOwnUnits face to face, shows one dialog line and activates
 * pointerObelus after a fixed delay. After a second line it restores the gameplay camera and hides
 * Obscure. It then enables the listed cemetery units and the next cinematic object, registers the
 * task at index 1 and deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CinematicKeeperKeyDead : MonoBehaviour, ICinematic
{
    [Header("Reference Camera & Cinematic")]
    [SerializeField] CameraCinematic pointerCamera;
    [SerializeField] GameObject pointerSwitchCinematicNext;
    [SerializeField] GameObject pointerObscure;
    [Header("Reference Items")]
    [SerializeField] Obelus pointerObelus;
    [Header("Reference Points")]
    [SerializeField] Transform pointObscure;
    [SerializeField] Transform pointHero;
    [Header("Reference Enemy Switcher")]
    [SerializeField] List<Unit> pointerCemetryUnits = new List<Unit>();

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void ShowCinematic()
    {
        StartCoroutine(RunCinematic());
    }

    IEnumerator RunCinematic()
    {
        yield return new WaitForSeconds(2);
        Accessible<CameraManager>.current.SetCameraMode(CameraMode.Cinematic);

        yield return new WaitForSeconds(1.5f);
        pointerObscure.gameObject.SetActive(true);
        pointerObscure.transform.position = pointObscure.position;

        Unit unitHero = Accessible<UnitManager>.current.GetOwnUnits();
        // The agent's path is cleared before the unit is moved to pointHero, so the unit has no
        // destination to walk toward.
        unitHero.navigationAgent.ResetPath();
        unitHero.transform.position = pointHero.position;
        unitHero.transform.LookAt(pointerObscure.transform);
        pointerObscure.transform.LookAt(unitHero.transform);

        Accessible<CameraManager>.current.SwitchToCamera(pointerCamera.data);

        yield return new WaitForSeconds(1.5f);

        // Only indices 0 and 1 of the dialog array and index 1 of the task array are read.
        string[] dialog = Singleton<GameManager>.current.language == Language.Rus ? Localization.DIALOG_KEEPER_RUS : Localization.DIALOG_KEEPER_ENG;
        string[] task = Singleton<GameManager>.current.language == Language.Rus ? Localization.TASKS_RUS : Localization.TASKS_ENG;
        Accessible<DialogManager>.current.ShowText(DialogPersons.Obscure, Singleton<GameManager>.current.language == Language.Rus ? "Тень" : "Obscure", dialog[0]);

        // The first line is not awaited with WaitForEnd; a fixed seven-second wait times the
        // Obelus activation instead.
        yield return new WaitForSeconds(7);
        pointerObelus.SetActivation(true);

        Accessible<DialogManager>.current.ShowText(DialogPersons.Obscure, Singleton<GameManager>.current.language == Language.Rus ? "Тень" : "Obscure", dialog[1]);

        // This waits for the whole dialog queue to end before control returns to gameplay.
        yield return Accessible<DialogManager>.current.WaitForEnd();
        Accessible<CameraManager>.current.SetCameraMode(CameraMode.Gameplay);
        Accessible<CameraManager>.current.SwitchToCameraDefault(true);

        pointerObscure.gameObject.SetActive(false);
        // The units and the next cinematic object are enabled only after the camera is back in
        // gameplay mode.
        SetEnableCemetryUnit();
        SetEnableNextCinematic();
        Accessible<TaskManager>.current.ShowRegisterTask(task[1]);

        // Deactivation also stops this object's coroutines, so it is the final step.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Activates each listed unit's GameObject; an empty list does nothing.
    /// </summary>
    void SetEnableCemetryUnit()
    {
        foreach(Unit unit in pointerCemetryUnits)
        {
            unit.gameObject.SetActive(true);
        }
    }

    void SetEnableNextCinematic()
    {
        pointerSwitchCinematicNext.SetActive(true);
    }
}
