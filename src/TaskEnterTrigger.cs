/*
 * Starts the cinematic on pointerCinematic once the linked trigger zone reports completion, and
 * then stops listening.
 */
using UnityEngine;

public class TaskEnterTrigger : MonoBehaviour
{
    #region Reference Trigger Zone---------------------------------

    [Header("Reference Trigger Zone")]
    [SerializeField]
    private TriggerZone pointerTriggerZone;
    [SerializeField]
    private GameObject pointerCinematic;

    #endregion-----------------------------------------

    private void Start()
    {
        // Subscribes in Start; pointerTriggerZone must be assigned in the Inspector.
        pointerTriggerZone.OnTriggerZoneComplete += OnTriggerZoneComplete;
    }

    private void OnTriggerZoneComplete()
    {
        // Without a cinematic object, the handler returns and stays subscribed.
        if (pointerCinematic == null)
        {
            return;
        }

        var cinematic = Utilits.GetInterface<ICinematic>(pointerCinematic);

        if (cinematic != null)
        {
            // Unsubscribes only after an ICinematic is found, so the cinematic starts at most once
            // from this trigger.
            pointerTriggerZone.OnTriggerZoneComplete -= OnTriggerZoneComplete;
            cinematic.ShowCinematic();
        }
    }
}
