/*
 * Queues dialog lines and plays them one at a time in the dialog panel, showing each speaker's
 * avatar sprite and a yellow name above the text for a time worked out from the text length.
 * ShowText feeds the queue and starts the QueueProcess coroutine only when no run is active; the
 * run ends once the queue is drained, clearing the panel and raising OnDialogHide. Playback is
 * held back until the camera enters cinematic mode and SetShowInterfaceDialog finishes its canvas
 * fades, because currentChangeModeComplete is shared between the fade coroutines and the queue
 * loop. isShow and WaitForEnd both read currentQueueEmpty, so callers can poll for or wait on the
 * end of a run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DialogManager : Accessible<DialogManager>
{
    #region Public Fields------------------------------------------

    /// <summary>
    /// Both events start as empty delegates, so they can be invoked with no subscribers without
    /// throwing a NullReferenceException.
    /// </summary>
    public UnityAction OnDialogShow = () => { };
    public UnityAction OnDialogHide = () => { };

    /// <summary>
    /// Characters shown per second when a line is long; 60 characters stay on screen for 60 / 15 =
    /// 4 seconds.
    /// </summary>
    private const float TIME_FOR_READING_WORDS = 15.0F;

    #endregion-----------------------------------------------------

    //----------------------------------------------------------------

    #region Private Fields------------------------------------------


    [Header("Referece Dialog")]
    [SerializeField]
    private Text pointerTextLabel;
    [SerializeField]
    private Image pointerAvatar;
    [SerializeField]
    private List<Sprite> pointerAvatars;

    /// <summary>
    /// Lines waiting to be shown, in first-in, first-out order; ShowText adds to it and
    /// QueueProcess takes from it.
    /// </summary>
    private Queue<DialogData> currentQueueText = new Queue<DialogData>();
    private DialogData currentDialogData;
    private Coroutine currentDialogCoroutine;
    private Coroutine currentModeCoroutine;
    /// <summary>
    /// Overwritten by CalculateDelay for each line before it is read.
    /// </summary>
    private float currentDelay = 5.0F;
    /// <summary>
    /// True while no playback run is active; ShowText starts a run only when this is true, and
    /// QueueProcess sets it back to true when it exits.
    /// </summary>
    private bool currentQueueEmpty = true;


    //----------------------------------------------------------------

    #region Reference------------------------------------------

    [Header("Reference Screen Fade")]
    [SerializeField]
    private Image pointerFullscreenFade;
    [SerializeField]
    private CanvasGroup pointerGameCanvasGroup;
    [SerializeField]
    private CanvasGroup pointerCinematicCanvasGroup;

    #endregion-----------------------------------------------------

    /// <summary>
    /// Set true at the end of SetShowInterfaceDialog and false at the end of
    /// SetHideInterfaceDialog; QueueProcess waits on it before showing its first line.
    /// </summary>
    private bool currentChangeModeComplete;

    #endregion-----------------------------------------------------

    #region Public Properties---------------------------------------

    /// <summary>
    /// Stays true from the first ShowText of a run until the queue is drained, including any time
    /// spent waiting for the cinematic fade.
    /// </summary>
    public bool isShow
    {
        get { return !currentQueueEmpty; }
    }

    #endregion-----------------------------------------------------

    #region MonoBehaviour-------------------------------------------


    private void Awake()
    {
        // Subscribes in Awake, so CameraManager.current must already be reachable when this object
        // wakes.
        CameraManager.current.OnCameraChangeMode += OnChangeCameraMode;
    }

    private void Start()
    {
        pointerTextLabel.text = string.Empty;
        // Hides the avatar at once: a duration of zero sets the alpha immediately.
        pointerAvatar.CrossFadeAlpha(0.0F, 0.0F, true);
    }

    #endregion-----------------------------------------------------

    #region Public Methods------------------------------------------


    /// <summary>
    /// Показывает текст в диалоге
    /// </summary>
    public void ShowText(DialogPersons person,string name, string text)
    {
        // Without a label the line is dropped and never queued.
        if(pointerTextLabel == null)
        {
            return;
        }

        var data = new DialogData(person, name, text);

        currentQueueText.Enqueue(data);

        // Only the first line of a run starts the coroutine; later calls just enqueue, and the
        // running loop picks them up.
        if (currentQueueEmpty)
        {
            currentQueueEmpty = false;
            OnDialogShow();

            if (currentDialogCoroutine != null)
                StopCoroutine(currentDialogCoroutine);

            currentDialogCoroutine = StartCoroutine(QueueProcess());
        }
    }


    /// <summary>
    /// Yields once per frame until the current run finishes, so another coroutine can yield return
    /// it to wait for the dialog to end.
    /// </summary>
    public System.Collections.IEnumerator WaitForEnd()
    {
        while (!currentQueueEmpty)
            yield return new WaitForEndOfFrame();
    }

    public void Skip()
    {

    }


    //----------------------------------------------------------------

    #region Private methods-------------------------------------

    /// <summary>
    /// Итерация очереди текста диалога
    /// </summary>
    private System.Collections.IEnumerator QueueProcess()
    {
        // If the camera never switches to cinematic mode, the lines stay queued and isShow stays
        // true.
        while (!currentChangeModeComplete)
            yield return new WaitForEndOfFrame();

        while (true)
        {
            // One frame passes before each line and before the final empty check.
            yield return new WaitForEndOfFrame();

            if (currentQueueText.Count > 0)
            {
                DialogData dialogData = currentQueueText.Dequeue();

                currentDelay = CalculateDelay(dialogData.text.Length);

                // The line's avatar value is cast to int and used as an index, so pointerAvatars
                // needs an entry at every index that is used.
                pointerAvatar.sprite = pointerAvatars[(int)dialogData.avatar];
                pointerAvatar.CrossFadeAlpha(1.0F, 0.0F, true);

                // Rich-text markup colors only the speaker name; the text follows on the next
                // line.
                pointerTextLabel.text = $"<color=yellow>{dialogData.name}</color>\n{dialogData.text}";
                yield return new WaitForSeconds(currentDelay);
            }
            else
            {
                // This is false during a normal run, so OnDialogHide fires once, paired with the
                // OnDialogShow raised in ShowText.
                if (!currentQueueEmpty)
                    OnDialogHide();


                pointerTextLabel.text = string.Empty;
                pointerAvatar.CrossFadeAlpha(0.0F, 0.0F, true);

                // Lock queue dialog
                currentQueueEmpty = true;

                // Ending the coroutine here lets the next ShowText start a fresh run.
                yield break;
            }
        }
    }

    /// <summary>
    /// Text gets at least 3.5 seconds; a line long enough for more gets length / 15, so 60 characters
    /// give 4 seconds.
    /// </summary>
    private float CalculateDelay(int length)
    {
        // Worked cases: 20 characters give 3.5 s; 45 give max(3.5, 3.0) = 3.5 s; 90 give 6 s.
        // Length / 15 first exceeds 3.5 at 53 characters.
        var delay = 3.5F;

        if (length > 30)
        {
            // A longer line never gets less than the 3.5 seconds of a short one.
            delay = Mathf.Max(delay, length / TIME_FOR_READING_WORDS);
        }

        return delay;
    }


    private void OnChangeCameraMode(CameraMode mode)
    {
        // A fade still running for the previous mode is stopped, so the two never fight over the
        // alphas.
        if (currentModeCoroutine != null)
            StopCoroutine(currentModeCoroutine);

        // Only Cinematic shows the dialog interface; every other mode hides it.
        if (mode == CameraMode.Cinematic)
        {
            currentModeCoroutine = StartCoroutine(SetShowInterfaceDialog());
        }
        else
        {
            currentModeCoroutine = StartCoroutine(SetHideInterfaceDialog());
        }
    }


    /// <summary>
    /// Изменение интерфейса в диалоге
    /// </summary>
    private System.Collections.IEnumerator SetShowInterfaceDialog()
    {
        // The game canvas loses 0.05 alpha per frame, about 20 frames from full opacity.
        while (pointerGameCanvasGroup.alpha > 0.0F)
        {
            yield return new WaitForEndOfFrame();
            pointerGameCanvasGroup.alpha -= 0.05F;
        }

        // The cinematic canvas gains 0.025 per frame, about 40 frames from zero.
        while (pointerCinematicCanvasGroup.alpha < 1.0F)
        {
            yield return new WaitForEndOfFrame();
            pointerCinematicCanvasGroup.alpha += 0.025F;
        }

        yield return new WaitForSeconds(1.0F);

        // After a one-second hold, the fullscreen image fades to transparent over one second; this
        // runs in parallel and is not awaited.
        pointerFullscreenFade.CrossFadeAlpha(0.0F, 1.0F, false);

        // Releases a waiting QueueProcess, so dialog text appears only after the canvases have
        // swapped.
        currentChangeModeComplete = true;
    }

    /// <summary>
    /// Изменение интерфейса в игре
    /// </summary>
    private System.Collections.IEnumerator SetHideInterfaceDialog()
    {
        // The fullscreen image turns opaque over 0.25 s; the 0.35 s wait gives it time to finish
        // before the canvases change.
        pointerFullscreenFade.CrossFadeAlpha(1.0F, 0.25F, false);
        yield return new WaitForSeconds(0.35F);

        while (pointerCinematicCanvasGroup.alpha > 0.0F)
        {
            yield return new WaitForEndOfFrame();
            // About 10 frames from full opacity.
            pointerCinematicCanvasGroup.alpha -= 0.1F;
        }

        yield return new WaitForSeconds(0.25F);

        while (pointerGameCanvasGroup.alpha < 1.0F)
        {
            yield return new WaitForEndOfFrame();
            pointerGameCanvasGroup.alpha += 0.1F;
        }

        // The next dialog run will again wait for a cinematic switch.
        currentChangeModeComplete = false;
    }

    #endregion-----------------------------------------------------

    #endregion-----------------------------------------------------
}
