/*
 * Shows quest notices in a label. ShowRegisterTask builds a caption for the current language,
 * plays a sound and runs ShowTask, which fades the text in, holds it, fades it out and clears it.
 * The static FormatText turns completed task text gray and strikes it through.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskManager : Accessible<TaskManager>
{
    #region Reference UI -----------------------------------

    [Header("Reference UI")]
    [SerializeField]
    private Text pointerTaskLabel;
    [SerializeField]
    private AudioClip pointerTaskShow;

    #endregion

    private void Start()
    {

    }

    #region Public methods-----------------------------                       

    public void RegisterTask()
    {

    }

    public void UnregisterTask()
    {

    }

    /// <summary>
    /// Показывает задачу
    /// </summary>
    public void ShowRegisterTask(string text)
    {
        // Makes the label transparent at once, so each notice fades in from zero.
        pointerTaskLabel.CrossFadeAlpha(0.0F, 0.0F, false);

        // The Russian caption is used only for Language.Rus; every other language gets "QUEST".
        var caption = Singleton<GameManager>.current.language == Language.Rus ? "ОСНОВНОЕ ЗАДАНИЕ" : "QUEST";

        pointerTaskLabel.text = $"<color=yellow>{caption}</color>\n" + text;

        Accessible<AudioManager>.current.PlaySound(pointerTaskShow);

        // A running ShowTask is stopped, so an older coroutine cannot clear the text of a newer
        // notice early.
        StopAllCoroutines();
        StartCoroutine(ShowTask());
    }

    #endregion-----------------------------------------

    #region Static Public methods-----------------------                       

    /// <summary>
    /// Complete gets gray strike-through text; Header and any other value return the text
    /// unchanged.
    /// </summary>
    public static string FormatText(TextFormat format, string text)
    {
        var result = text;

        switch (format)
        {
            case TextFormat.Complete:
                result = $"<color=#c0c0c0ff>{StrikeThrough(result)}</color>";
                break;
            case TextFormat.Header:
                break;
        }

        return result;
    }

    #endregion-----------------------------------------

    #region Private methods-----------------------------

    /// <summary>
    /// Показывает текст задачи
    /// </summary>
    private IEnumerator ShowTask()
    {
        // Fades in over 0.5 s, holds for 8 s of scaled time, then fades out over 1 s.
        pointerTaskLabel.CrossFadeAlpha(1.0F, 0.5F, false);


        yield return new WaitForSeconds(8.0F);

        pointerTaskLabel.CrossFadeAlpha(0.0F, 1.0F, false);

        // This wait matches the fade-out, so the text is cleared only once it is invisible.
        yield return new WaitForSeconds(1.0F);

        pointerTaskLabel.text = string.Empty;

        yield return null;
    }

    #endregion

    #region Static Private methods-----------------------------

    /// <summary>
    /// Форматирует текст зачеркивания
    /// </summary>
    /// <param name="s">Text to process</param>
    private static string StrikeThrough(string s)
    {
        string result = string.Empty;

        foreach(char c in s)
        {
            // U+0336 is a combining long stroke overlay; placed after each character, it draws a
            // line through that character.
            result += c + "\u0336";
        }

        return result;
    }

    #endregion-----------------------------------------------------
}
