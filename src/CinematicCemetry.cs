/*
 * Runs the cemetery cutscene when ShowCinematic is called. The gate stops blocking navigation at
 * once, then a timed coroutine switches to cinematic mode and places the Obscure object and the
 * unit from GetOwnUnits face to face. It opens the gate, plays a dialog, calls SetManualDead on
 * the unit, then swaps in pointerHeroSkeleton with a transformation effect and new music. After
 * more dialog it shows pointerOgr, restores the gameplay camera, registers the task at index 2 and
 * deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CinematicCemetry : MonoBehaviour, ICinematic
{
    [Header("Reference")]
    [SerializeField] CameraCinematic pointerCamera;
    [SerializeField] GameObject pointerHeroSkeleton;
    [SerializeField] GameObject effectTransformation;
    [SerializeField] AudioClip pointerAudioPart2;
    [Header("Reference Items")]
    [SerializeField] CemetryGate pointerGateCemetry;
    [SerializeField] GameObject pointerOgr;
    [SerializeField] GameObject pointerRocks;
    [SerializeField] GameObject pointerObscure;
    [Header("Reference Points")]
    [SerializeField] Transform pointObscure;
    [SerializeField] Transform pointHero;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void ShowCinematic()
    {
        // Setting isOpen only disables the gate's NavMeshObstacle; the gate visuals are swapped
        // later by Open(true) inside the coroutine.
        pointerGateCemetry.isOpen = true;
        StartCoroutine(RunCinematic());
    }

    IEnumerator RunCinematic()
    {
        yield return new WaitForSeconds(2);
        Accessible<CameraManager>.current.SetCameraMode(CameraMode.Cinematic);

        yield return new WaitForSeconds(1.5f);
        pointerObscure.gameObject.SetActive(true);
        pointerObscure.transform.position = pointObscure.position;

        // The unit is fetched once and reused after every later wait.
        Unit unitHero = Accessible<UnitManager>.current.GetOwnUnits();
        // Clearing the path and stopping the agent before the move to pointHero leaves it with no
        // destination to walk toward during the scene.
        unitHero.navigationAgent.ResetPath();
        unitHero.navigationAgent.Stop();
        unitHero.transform.position = pointHero.position;
        // Both LookAt calls run after the moves, so each object faces the other's final position.
        unitHero.transform.LookAt(pointerObscure.transform);
        pointerObscure.transform.LookAt(unitHero.transform);
       
        // The skeleton is aimed while still inactive, so it already faces Obscure when it is shown
        // after the death.
        pointerHeroSkeleton.transform.LookAt(pointerObscure.transform);
        pointerGateCemetry.Open(true);

        Accessible<CameraManager>.current.SwitchToCamera(pointerCamera.data);

        yield return new WaitForSeconds(1.5f);

        // Indices 0 to 6 of the dialog array and index 2 of the task array are read, so these
        // arrays need at least seven and three entries.
        string[] dialog = Singleton<GameManager>.current.language == Language.Rus ? Localization.DIALOG_CEMETRY_RUS : Localization.DIALOG_CEMETRY_ENG;
        string[] task = Singleton<GameManager>.current.language == Language.Rus ? Localization.TASKS_RUS : Localization.TASKS_ENG;
        Accessible<DialogManager>.current.ShowText(DialogPersons.Obscure, Singleton<GameManager>.current.language == Language.Rus ? "Тень" : "Obscure", dialog[0]);
        Accessible<DialogManager>.current.ShowText(DialogPersons.Peasant, Singleton<GameManager>.current.language == Language.Rus ? "Изгнанник" : "Peasant", dialog[1]);
        Accessible<DialogManager>.current.ShowText(DialogPersons.Obscure, Singleton<GameManager>.current.language == Language.Rus ? "Тень" : "Obscure", dialog[2]);
        Accessible<DialogManager>.current.ShowText(DialogPersons.Peasant, Singleton<GameManager>.current.language == Language.Rus ? "Изгнанник" : "Peasant", dialog[3]);
        yield return Accessible<DialogManager>.current.WaitForEnd();

        // Runs only after the first four lines have finished; the five-second wait that follows
        // separates it from the transformation.
        unitHero.SetManualDead();

        yield return new WaitForSeconds(5);

        // The new track, the effect, hiding pointerRocks and showing the skeleton all happen in
        // the same frame.
        Accessible<AudioManager>.current.PlayTrack(pointerAudioPart2, true);
        effectTransformation.gameObject.SetActive(true);
        pointerRocks.gameObject.SetActive(false);
        pointerHeroSkeleton.gameObject.SetActive(true);

        // This line is spoken as DialogPersons.Skeleton but labeled with the same name as the
        // Peasant lines.
        Accessible<DialogManager>.current.ShowText(DialogPersons.Skeleton, Singleton<GameManager>.current.language == Language.Rus ? "Изгнанник" : "Peasant", dialog[4]);
        Accessible<DialogManager>.current.ShowText(DialogPersons.Obscure, Singleton<GameManager>.current.language == Language.Rus ? "Тень" : "Obscure", dialog[5]);
        Accessible<DialogManager>.current.ShowText(DialogPersons.Obscure, Singleton<GameManager>.current.language == Language.Rus ? "Тень" : "Obscure", dialog[6]);

        yield return Accessible<DialogManager>.current.WaitForEnd();
        yield return new WaitForSeconds(1);

        pointerObscure.gameObject.SetActive(false);
        pointerOgr.gameObject.SetActive(true);
        // The default camera and gameplay mode are restored before the next task is registered.
        Accessible<CameraManager>.current.SwitchToCameraDefault(true);
        Accessible<CameraManager>.current.SetCameraMode(CameraMode.Gameplay);
        Accessible<TaskManager>.current.ShowRegisterTask(task[2]);

        // Deactivation also stops the coroutines on this object, so it comes last.
        gameObject.SetActive(false);
    }
}
