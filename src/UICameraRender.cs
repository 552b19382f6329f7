/*
 * Picks which model the UI camera shows: the peasant object for a hero of type PeasantObscure, and
 * the skeleton object for any other hero. Units that are not heroes are ignored.
 */
using UnityEngine;

public class UICameraRender : MonoBehaviour
{
    [Header("Reference")]
    [SerializeField]
    private GameObject pointerPeasant;
    [SerializeField]
    private GameObject pointerSkeleton;

    private void Awake()
    {
        // Only heroes registered after this Awake are seen.
        UnitManager.current.OnUnitRegister += OnUnitRegister;
    }

    private void OnUnitRegister(Unit unit)
    {
        if (unit != null)
        {
            if (unit.belong == UnitBelong.Hero)
            {
                // The two objects are always set opposite to each other, so exactly one is active
                // after a hero registers.
                if (unit.type == TypeStats.PeasantObscure)
                {
                    pointerPeasant.gameObject.SetActive(true);
                    pointerSkeleton.gameObject.SetActive(false);
                }
                else
                {
                    pointerPeasant.gameObject.SetActive(false);
                    pointerSkeleton.gameObject.SetActive(true);
                }
            }
        }
    }
}
