/*
 * Controls a gate's navigation blocking and its look. The isOpen property syncs only the
 * NavMeshObstacle, while Open also swaps the closed and open gate objects.
 */
using UnityEngine;
using UnityEngine.AI;

public class CemetryGate : MonoBehaviour
{
    [Header("Reference")]
    [SerializeField] NavMeshObstacle pointerObtacle;
    [SerializeField] GameObject pointerGateClose;
    [SerializeField] GameObject pointerGateOpen;

    private bool currentOpen = false;

    /// <summary>
    /// Open does not write currentOpen, so this getter reflects only the last value assigned
    /// through the property.
    /// </summary>
    public bool isOpen { get { return currentOpen; } set { currentOpen = value; ChangeState(); } }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void ChangeState()
    {
        if (currentOpen) pointerObtacle.enabled = false;
        else pointerObtacle.enabled = true; 
    }

    public void Open(bool mode)
    {
        if(mode)
        {
            // Disabling the obstacle stops it from blocking NavMesh agents, so they can path
            // through the gate.
            pointerObtacle.enabled = false;
            pointerGateClose.gameObject.SetActive(false);
            pointerGateOpen.gameObject.SetActive(true);
        }
        else
        {
            pointerObtacle.enabled = true;
            pointerGateClose.gameObject.SetActive(true);
            pointerGateOpen.gameObject.SetActive(false);
        }
    }
}
