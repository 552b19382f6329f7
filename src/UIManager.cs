/*
 * Swaps the game and cinematic canvases when the camera mode changes. Entering Cinematic fades the
 * game canvas out and the cinematic canvas in, holds one second, then fades the fullscreen image
 * to transparent over 1.2 s. Any other mode fades the cinematic canvas out, pauses 0.25 s and
 * fades the game canvas back in. Unlike the matching coroutines in DialogManager, the hide
 * sequence does not darken the fullscreen image, and neither sequence sets a flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    #region Reference------------------------------------------

    [Header("Reference")]
    [SerializeField]
    private Image pointerFullscreenFade;
    [SerializeField]
    private CanvasGroup pointerGameCanvasGroup;
    [SerializeField]
    private CanvasGroup pointerCinematicCanvasGroup;

    #endregion-----------------------------------------------------

    private void Awake()
    {
        CameraManager.current.OnCameraChangeMode += OnChangeCameraMode;
    }

    private void OnChangeCameraMode(CameraMode mode)
    {
        // A fade still running for the previous mode is stopped, so the two never fight over the
        // alphas.
        StopAllCoroutines();

        if (mode == CameraMode.Cinematic)
        {
            StartCoroutine(SetShowInterfaceDialog());
        }
        else
        {
            StartCoroutine(SetHideInterfaceDialog());
        }
    }

    /// <summary>
    /// Изменение интерфейса в диалоге
    /// </summary>
    private System.Collections.IEnumerator SetShowInterfaceDialog()
    {
        while (pointerGameCanvasGroup.alpha > 0.0F)
        {
            yield return new WaitForEndOfFrame();
            // 0.05 per frame, about 20 frames from full opacity.
            pointerGameCanvasGroup.alpha -= 0.05F;
        }

        while (pointerCinematicCanvasGroup.alpha < 1.0F)
        {
            yield return new WaitForEndOfFrame();
            // 0.025 per frame, about 40 frames from zero.
            pointerCinematicCanvasGroup.alpha += 0.025F;
        }

        yield return new WaitForSeconds(1.0F);

        pointerFullscreenFade.CrossFadeAlpha(0.0F, 1.2F, false);
    }

    /// <summary>
    /// Изменение интерфейса в игре
    /// </summary>
    private System.Collections.IEnumerator SetHideInterfaceDialog()
    {
        while (pointerCinematicCanvasGroup.alpha > 0.0F)
        {
            yield return new WaitForEndOfFrame();
            // 0.1 per frame, about 10 frames each way in this sequence.
            pointerCinematicCanvasGroup.alpha -= 0.1F;
        }

        yield return new WaitForSeconds(0.25F);

        while (pointerGameCanvasGroup.alpha < 1.0F)
        {
            yield return new WaitForEndOfFrame();
            pointerGameCanvasGroup.alpha += 0.1F;
        }
    }
}
