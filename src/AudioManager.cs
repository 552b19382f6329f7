/*
 * Manages three kinds of runtime-created audio sources: one looping track source, one looping
 * atmosphere source and a pool of one-shot sound sources. Each source is added to its referenced
 * GameObject and wrapped in an AudioContainer. Awake must run before any Play call, because the
 * containers are built there. PlaySound reuses a container whose isComplete flag is true. It then
 * starts a realtime coroutine that calls SetComplete once the clip's length has passed. When every
 * container is busy, the pool grows by one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : Accessible<AudioManager> {

    [Header("Reference")]
    [SerializeField]
    private GameObject pointerTrackManager;
    [SerializeField]
    private GameObject pointerAtmosphereManager;
    [SerializeField]
    private GameObject pointerSoundsManager;

    private AudioContainer currentTrackContainer;
    private AudioContainer currentAtmosphereContainer;

    private List<AudioContainer> currentSoundsContainer = new List<AudioContainer>();
    private int currentSoundsPool = 5;

    void Awake()
    {
        // Pre-fills the pool with five sources at 0.30 volume, so the first five overlapping
        // sounds need no new component.
        for (int i = 0; i < currentSoundsPool; i++)
        {
            AudioSource sourceAddition = pointerSoundsManager.AddComponent<AudioSource>();
            sourceAddition.volume = 0.30f;

            AudioContainer containerAddition = new AudioContainer(sourceAddition);
            currentSoundsContainer.Add(containerAddition);
        }

        AudioSource sourceTrackAddition = pointerTrackManager.AddComponent<AudioSource>();
        sourceTrackAddition.volume = 0.35f;
        sourceTrackAddition.loop = true;

        currentTrackContainer = new AudioContainer(sourceTrackAddition);

        AudioSource sourceAtmosphereAddition = pointerAtmosphereManager.AddComponent<AudioSource>();
        sourceAtmosphereAddition.volume = 0.35f;
        sourceAtmosphereAddition.loop = true;

        currentAtmosphereContainer = new AudioContainer(sourceAtmosphereAddition);
    }
    
    public void PlaySound(AudioClip clip)
    {
        foreach (AudioContainer item in currentSoundsContainer)
        {
            // Busy containers are skipped. The first container flagged complete is reused, and the
            // return ends the search so only one source plays the clip.
            if (item.isComplete == false) continue;

            item.Play(clip);
            StartCoroutine(Wait(item, clip));

            return;
        }

        // Reached only when every pooled container is busy. The new source stays in the list
        // afterwards, so the pool never shrinks.
        AudioSource sourceAddition = pointerSoundsManager.AddComponent<AudioSource>();
        sourceAddition.volume = 0.30f;

        AudioContainer containerAddition = new AudioContainer(sourceAddition);
        currentSoundsContainer.Add(containerAddition);

        containerAddition.Play(clip);

        currentSoundsPool += 1;

        StartCoroutine(Wait(containerAddition, clip));
    }

    public void PlayTrack(AudioClip clip, bool isFade)
    {
        if (isFade)
        {
            StartCoroutine(Fade(currentTrackContainer, clip));
        }
        else
        {
            // Without a fade, the track container is marked complete and the new clip plays at
            // once at the current volume.
            currentTrackContainer.SetComplete();
            currentTrackContainer.Play(clip);
        }
    }

    public void PlayAtmosphere(AudioClip clip, bool isFade)
    {
        currentAtmosphereContainer.SetComplete();
        currentAtmosphereContainer.Play(clip);
    }

    private void OnAudioPlayComplete(AudioContainer container)
    {
        container.SetComplete();
    }

    private IEnumerator Wait(AudioContainer container, AudioClip clip)
    {
        // The wait uses realtime, so the container is freed after the clip's length even when
        // Time.timeScale is zero or scaled. For example, a 2.5 s clip frees its container 2.5 real
        // seconds later.
        yield return new WaitForSecondsRealtime(clip.length);
        OnAudioPlayComplete(container);

        yield return null;
    }

    /// <summary>
    /// Fade-out lowers volume by 0.025 each frame. From 0.35 that takes about 10 frames to reach
    /// 0.1. The new clip then starts at 0.10 and rises by 0.025 each frame back to 0.35.
    /// </summary>
    private IEnumerator Fade(AudioContainer container, AudioClip clip)
    {
        while (container.source.volume > 0.1f)
        {
            yield return new WaitForEndOfFrame();
            container.source.volume -= 0.025f;
        }

        // Snaps the volume to exactly 0.10, since float drift in the 0.025 steps can leave it at
        // another value such as 0.075.
        container.source.volume = 0.10f;
        currentTrackContainer.SetComplete();
        currentTrackContainer.Play(clip);

        while (container.source.volume < 0.35f)
        {
            yield return new WaitForEndOfFrame();
            container.source.volume += 0.025f;
        }

        // Pins the volume to 0.35 so that every fade ends at the same level despite float drift in
        // the upward steps.
        container.source.volume = 0.35f;

        yield return null;
    }

}
