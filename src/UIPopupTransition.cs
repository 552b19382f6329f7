/*
 * Fade overlay that survives a scene change, loads a scene asynchronously and removes itself once
 * loading is done. Transit starts the load, subscribes to sceneLoaded, sets isTextTransit and runs
 * the fade-in and loading-text coroutines. OnLoadedComplete unsubscribes and starts the fade-out.
 * The fade-out clears the flag, lowers alpha by 0.2 each frame, and then destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(CanvasGroup))]
public class UIPopupTransition : MonoBehaviour
{
    [Header("Reference UI")]
    [SerializeField] private Text            pointerTextLoading;
    private CanvasGroup                      currentCanvasGroup;
    private bool                             isTextTransit;
    //==================================================================
    private void Awake()
    {
        currentCanvasGroup = transform.GetComponent<CanvasGroup>();
        // Kept across the scene load so the overlay can cover the switch and fade out in the new
        // scene.
        DontDestroyOnLoad(gameObject);
    }
    //==================================================================
    private void Start()
    {
        pointerTextLoading.text = "Loading...";
    }
    //==================================================================
    public void Transit(string name)
    {
        SceneManager.LoadSceneAsync(name);
        // Subscribing right after the call still works, because the asynchronous load finishes on
        // a later frame.
        SceneManager.sceneLoaded += OnLoadedComplete;
        isTextTransit = true;
        StartCoroutine(ShowTransit());
        StartCoroutine(TextTransit());
    }
    //==================================================================
    private void OnLoadedComplete(Scene scene, LoadSceneMode sceneMode)
    {
        // Unsubscribed first, so later scene loads do not restart the fade-out on this object.
        SceneManager.sceneLoaded -= OnLoadedComplete;
        StartCoroutine(RemoveTransit());
    }
    //==================================================================
    //Coroutines
    private IEnumerator TextTransit()
    {
        // The dots go through a single cycle of about 0.6 seconds of scaled time and do not
        // repeat.
        if (isTextTransit)
        {
            pointerTextLoading.text = "Loading";
            yield return new WaitForSeconds(0.15f);
            pointerTextLoading.text = "Loading.";
            yield return new WaitForSeconds(0.15f);
            pointerTextLoading.text = "Loading..";
            yield return new WaitForSeconds(0.15f);
            pointerTextLoading.text = "Loading...";
            yield return new WaitForSeconds(0.15f);
        }
        else
        {
            pointerTextLoading.text = "Loading";
        }   
    }
    //==================================================================
    private IEnumerator ShowTransit()
    {
        // Adds 0.05 per frame, about 20 frames to full opacity; it stops early once the fade-out
        // clears the flag, and then leaves the alpha to the fade-out.
        while (currentCanvasGroup.alpha <= 1f && isTextTransit)
        {
            currentCanvasGroup.alpha += 0.05f;
            yield return new WaitForEndOfFrame();
        }
        if (isTextTransit) currentCanvasGroup.alpha = 1f;
    }
    //==================================================================
    private IEnumerator RemoveTransit()
    {
        isTextTransit = false;
        while (currentCanvasGroup.alpha > 0f)
        {
            // From full opacity this takes about five frames: 1, 0.8, 0.6, 0.4, 0.2, then about 0.
            currentCanvasGroup.alpha -= 0.2f;
            yield return new WaitForEndOfFrame();
        }
        // Stops any coroutine that is still running before the object is destroyed.
        StopAllCoroutines();
        Destroy(gameObject);
    }
}
