/*
 * A one-shot zone: the first unit of type PeasantObscure to enter raises OnTriggerZoneComplete,
 * and everything after that is ignored. In play mode the box collider is drawn as a green gizmo.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerZone : MonoBehaviour
{
    #region Public Fields------------------------------------------

    public UnityAction OnTriggerZoneComplete = () => { };

    #endregion-----------------------------------------------------

    private BoxCollider currentCollider;
    private bool isTriggerComplete;

    private void Awake()
    {
        // Expects a BoxCollider on this same GameObject.
        currentCollider = transform.GetComponent<BoxCollider>();
    }

    private void OnTriggerEnter(Collider unityObject)
    {
        if (isTriggerComplete)
            return;

        if (unityObject.CompareTag("Unit"))
        {
            var unit = unityObject.GetComponent<Unit>();

            if(unit != null)
            {
                if(unit.type == TypeStats.PeasantObscure)
                {
                    // The flag is set before the event fires, so the event is raised at most once.
                    isTriggerComplete = true;
                    OnTriggerZoneComplete();
                }
            }
        }
    }

    private void OnDrawGizmos()
    {
        // The collider is cached in Awake, so outside play mode nothing is drawn.
        if (currentCollider == null)
            return;

        Gizmos.color = Color.green;
        Gizmos.DrawCube(currentCollider.center, currentCollider.size);
    }
}
