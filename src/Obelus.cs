/*
 * A trigger area that, while active, sets additionRessurectionTime to 14 on units that enter and
 * to 0 on units that leave. SetActivation switches this behavior and the effect object together.
 * Units already inside when it is switched on are not changed until they enter again, and units
 * inside when it is switched off keep 14.
 */
using UnityEngine;

public class Obelus : MonoBehaviour
{
    #region Reference Effect-----------------------------------

    [Header("Reference Effect")]
    [SerializeField]
    private GameObject effectObelusActive;

    #endregion-----------------------------------------------------

    private bool currentActive;

    public void SetActivation(bool mode)
    {
        currentActive = mode;

        if (currentActive)
        {
            effectObelusActive.gameObject.SetActive(true);
        }
        else
        {
            effectObelusActive.gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider unit)
    {
        // While inactive, entries are ignored.
        if (!currentActive)
        {
            return;
        }

        // Both the tag and a Unit component are required.
        if (unit.transform.CompareTag("Unit"))
        {
            var pointedUnit = unit.transform.GetComponent<Unit>();

            if (pointedUnit != null)
            {
                pointedUnit.additionRessurectionTime = 14.0F;
            }
        }
    }

    private void OnTriggerExit(Collider unit)
    {
        if (!currentActive)
        {
            return;
        }

        if (unit.transform.CompareTag("Unit"))
        {
            var pointedUnit = unit.transform.GetComponent<Unit>();

            if (pointedUnit != null)
            {
                pointedUnit.additionRessurectionTime = 0.0F;
            }
        }
    }
}
