using UnityEngine;

/// <summary>
/// One AudioSource of AudioManager, free (complete) until it is given a clip to play.
/// </summary>
public class AudioContainer
{
    #region Private Fields------------------------------------------

    private AudioSource currentSource;
    private bool currentComplete = true;

    #endregion-----------------------------------------------------

    #region Public Properties---------------------------------------

    public AudioSource source
    {
        get { return currentSource; }
    }

    public bool isComplete
    {
        get { return currentComplete; }
    }

    #endregion-----------------------------------------------------

    public AudioContainer(AudioSource source)
    {
        currentSource = source;
    }

    #region Public methods------------------------------------------

    public void Play(AudioClip clip)
    {
        currentComplete = false;
        currentSource.clip = clip;
        currentSource.Play();
    }

    /// <summary>
    /// Stops the source and frees the container.
    /// </summary>
    public void SetComplete()
    {
        currentSource.Stop();
        currentComplete = true;
    }

    #endregion-----------------------------------------------------
}
