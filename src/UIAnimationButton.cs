/*
 * Plays a pressed animation on a left click and holds back the click event until a fixed real-time
 * wait has passed, ignoring clicks in the meantime. OnPointerClick clears interactable, plays the
 * clip's state and starts WaitAnimationEnd. After durationAction seconds, WaitAnimationEnd invokes
 * the listeners and re-enables the button unless isOnce is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIAnimationButton : UIBehaviour, IPointerClickHandler
{
    [Header("Animation Reference")]
    [SerializeField] private AnimationClip   pointerAnimationPressed;
    /// <summary>
    /// When set, the button stays non-interactable after its first completed click.
    /// </summary>
    [SerializeField] private bool            isOnce;
    private Animator                         currentAnimator;
    public bool                              interactable = true;
    /// <summary>
    /// This delay between the click and the listeners is set here and does not follow the clip's
    /// own length.
    /// </summary>
    [Range(0f, 1.5f), SerializeField]
    private float                            durationAction = 0.6f;
    //=======================================================================
    public Button.ButtonClickedEvent onClick
    {
        get { return OnClickButton; }
        set { OnClickButton = value; }
    }
    //=======================================================================

    protected override void Awake()
    {
        base.Awake();
        currentAnimator = GetComponent<Animator>();
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }

    private Button.ButtonClickedEvent OnClickButton = new Button.ButtonClickedEvent();

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left || !interactable)
        {
            return;
        }
        if (!IsActive())
        {
            return;
        }
        // Cleared before the wait, so extra clicks during the animation stop at the check above.
        interactable = false;
        // Plays the Animator state whose name matches the clip's name, so the controller needs a
        // state named like the clip.
        currentAnimator.Play(Animator.StringToHash(pointerAnimationPressed.name));
        StartCoroutine(WaitAnimationEnd(durationAction));
    }
    //========================================================================
    private IEnumerator WaitAnimationEnd(float duration)
    {   
        // This is a real-time wait, so it still ends while Time.timeScale is 0, which the pause
        // panel sets.
        yield return new WaitForSecondsRealtime(duration);
        OnClickButton.Invoke();
        if(!isOnce)
        {
            interactable = true;
        }   
    }

}
