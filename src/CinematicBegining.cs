/*
 * Plays the opening cutscene. On Awake the overlay starts fading to opaque, and Start switches the
 * camera to cinematic mode and runs a coroutine. The coroutine plays music, moves to the cinematic
 * viewpoint, fades the overlay out and shows four dialog lines. After the lines end, it returns to
 * gameplay, hides the listed objects and registers the first task.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CinematicBegining : MonoBehaviour
{
    [Header("Reference UI")]
    [SerializeField] CameraCinematic pointerCamera;
    [SerializeField] Image pointerStartFade;
    [SerializeField] AudioClip pointerAudioPart1;
    [Header("Switcher GameObjects")]
    [SerializeField] List<GameObject> pointerSwitcherObjects = new List<GameObject>();

    private void Awake()
    {
        // Fades the overlay image's alpha to 1 over half a second; the false argument means scaled
        // time is used.
        pointerStartFade.CrossFadeAlpha(1, 0.5f, false);
    }

    // Start is called before the first frame update
    void Start()
    {
        Accessible<CameraManager>.current.SetCameraMode(CameraMode.Cinematic);
        StartCoroutine(ShowCinematic());
    }

    IEnumerator ShowCinematic()
    {
        Accessible<AudioManager>.current.PlayTrack(pointerAudioPart1, true);

        // The one-second wait also lets CameraCinematic.Start record its view before data is read.
        yield return new WaitForSeconds(1);
        Accessible<CameraManager>.current.SwitchToCamera(pointerCamera.data);

        yield return new WaitForSeconds(0.25f);
        pointerStartFade.CrossFadeAlpha(0, 1, false);

        yield return new WaitForSeconds(0.9f);
        // Both arrays are indexed directly, so the selected dialog array needs at least four
        // entries and the task array at least one.
        string[] dialog = Singleton<GameManager>.current.language == Language.Rus ? Localization.DIALOG_BEGIN_RUS : Localization.DIALOG_BEGIN_ENG;
        string[] task = Singleton<GameManager>.current.language == Language.Rus ? Localization.TASKS_RUS : Localization.TASKS_ENG;
        // All four lines are queued at once; the yield on WaitForEnd below holds the coroutine
        // until they have been shown.
        Accessible<DialogManager>.current.ShowText(DialogPersons.Obscure, Singleton<GameManager>.current.language == Language.Rus ? "Тень" : "Obscure", dialog[0]);
        Accessible<DialogManager>.current.ShowText(DialogPersons.Peasant, Singleton<GameManager>.current.language == Language.Rus ? "Изгнанник" : "Peasant", dialog[1]);
        Accessible<DialogManager>.current.ShowText(DialogPersons.Obscure, Singleton<GameManager>.current.language == Language.Rus ? "Тень" : "Obscure", dialog[2]);
        Accessible<DialogManager>.current.ShowText(DialogPersons.Obscure, Singleton<GameManager>.current.language == Language.Rus ? "Тень" : "Obscure", dialog[3]);

        yield return Accessible<DialogManager>.current.WaitForEnd();
        Accessible<CameraManager>.current.SetCameraMode(CameraMode.Gameplay);
        Accessible<CameraManager>.current.SwitchToCameraDefault(true);

        // Runs only after the camera is back in gameplay mode, so the listed objects disappear as
        // control returns.
        SwitcherObjects();

        yield return new WaitForSeconds(1);
        Accessible<TaskManager>.current.ShowRegisterTask(task[0]);
    }

    /// <summary>
    /// Deactivates each listed object in order. A null entry throws, which ends the coroutine
    /// before the task is registered.
    /// </summary>
    void SwitcherObjects()
    {
        for (int i = 0; i < pointerSwitcherObjects.Count; i++)
        {
            pointerSwitcherObjects[i].gameObject.SetActive(false);
        }
    }
}
