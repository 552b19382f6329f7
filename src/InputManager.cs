/*
 * Turns mouse and keyboard input into hero orders each frame. Escape toggles the popup menu unless
 * the camera blocks input. Pointer work follows only when the pointer is off UI, input is
 * interactable, and a live hero is known: a hover raycast sets the cursor indicator, and releasing
 * the right button moves the hero to the hit point or toward the hit unit. The hero comes from
 * UnitManager registrations, and interactability follows camera mode changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputManager : Accessible<InputManager>
{
    #region Public Properties---------------------------------------

    public bool isInteractable
    {
        get { return currentInteractable; }
        set { currentInteractable = value; }
    }

    #endregion-----------------------------------------------------

    #region Reference-----------------------------------------------

    [Header("Reference Camera")]
    [SerializeField]
    private Camera pointerViewerCamera;

    #endregion-----------------------------------------------------

    [SerializeField]
    private LayerMask layerMask = ~0;

    private UICursor currentCursor;
    private Unit unitHero;
    /// <summary>
    /// Last point a move order was sent to; it is only written in this code.
    /// </summary>
    private Vector3 currentDebugPointTo;

    private bool currentInteractable = true;

    #region MonoBehaviour-------------------------------------------

    private void Awake()
    {
        CameraManager.current.OnCameraChangeMode += OnCameraChangeMode;
        UnitManager.current.OnUnitRegister += OnUnitRegister;

        // Expects a UICursor on this same GameObject.
        currentCursor = transform.GetComponent<UICursor>();
    }

    /// <summary>
    /// Each hero registration replaces the previous one, so the last registered hero is the one
    /// controlled.
    /// </summary>
    private void OnUnitRegister(Unit unit)
    {
        if(unit != null)
        {
            if(unit.belong == UnitBelong.Hero)
            {
                unitHero = unit;
            }
        }
    }

    private void Update()
    {
        // This check comes before the UI and interactability guards, so the menu toggles even
        // outside gameplay mode.
        if (Input.GetKeyDown(KeyCode.Escape) && !CameraManager.current.isBlockInput)
        {
            if (UIPopupMenu.current.isShow)
            {
                UIPopupMenu.current.Hide();
            }
            else
            {
                UIPopupMenu.current.Show();
            }
        }

        // While the pointer is over UI, neither the cursor indicator nor move orders are updated.
        if (Utilits.IsPointerOver(EventSystem.current))
        {
            return;
        }
        if (!currentInteractable)
        {
            return;
        }

        if (unitHero == null)
        {
            return;
        }

        if (unitHero.isDead)
        {
            return;
        }

        Ray ray = pointerViewerCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        // The hover raycast uses all layers and no distance limit, unlike the click raycast below.
        if (Physics.Raycast(ray, out hit))
        {
            // A unit hit that is not an enemy leaves the indicator unchanged; only non-unit hits
            // reset it to Idle.
            if (hit.collider.transform.CompareTag("Unit"))
            {
                if (hit.collider.transform.GetComponent<Unit>().belong == UnitBelong.Enemy)
                {
                    currentCursor.SetIndicator(CursorIndicator.Attack);
                }
            }
            else
            {
                currentCursor.SetIndicator(CursorIndicator.Idle);
            }
        }

        // Button 1 is the right mouse button; the order is issued on release.
        if (Input.GetMouseButtonUp(1))
        {
            Ray rayUnit = pointerViewerCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(rayUnit, out hit, 1000, layerMask))
            {
                if (hit.collider.transform.CompareTag("Unit"))
                {
                    if (unitHero.target != null)
                    {
                        // Clicking the unit that is already the hero's target sends no new order.
                        if (unitHero.target != hit.collider.transform)
                        {
                            unitHero.MoveToTarget(hit.point, hit.collider.transform);
                            currentDebugPointTo = hit.point;
                        }
                    }
                    else
                    {
                        unitHero.MoveToTarget(hit.point, hit.collider.transform);
                        currentDebugPointTo = hit.point;
                    }
                }
                else
                {
                    // Any hit without the Unit tag becomes a plain move to that point.
                    unitHero.MoveTo(hit.point);
                    currentDebugPointTo = hit.point;
                }
            }
        }
    }

    private void SetWorldCursor()
    {
    }

    private void OnCameraChangeMode(CameraMode mode)
    {
        // Only Gameplay enables input; setting isInteractable elsewhere is overwritten at the next
        // mode change.
        currentInteractable = mode == CameraMode.Gameplay ? true : false;
    }

    #endregion
}
