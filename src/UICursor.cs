/*
 * Swaps the hardware cursor between an idle and an attack texture, and hides it while the camera
 * is in cinematic mode. Awake subscribes to the camera manager's mode event and Start sets the
 * idle texture. SetIndicator lets other code choose the texture through a CursorIndicator. The
 * hotspot is at the texture's top-left corner.
 */
using UnityEngine;

public class UICursor : MonoBehaviour
{
    [Header("Reference Cursor State")]
    [SerializeField] private Texture2D                    pointerCursorIdle;
    [SerializeField] private Texture2D                    pointerCursorAttack;
    private CursorIndicator                               currentCursorIndicator;
    // Public property Indicator
    public CursorIndicator indicator { get { return currentCursorIndicator; } }
    //=======================================================================
    private void Awake()
    {
        // The CameraManager instance must already be set when this Awake runs.
        Accessible<CameraManager>.current.OnCameraChangeMode += OnCameraChangeMode;
    }
    //=======================================================================
    private void Start()
    {
        Cursor.SetCursor(pointerCursorIdle, Vector2.zero, CursorMode.Auto);
    }
    //=======================================================================
    private void FixedUpdate()
    {
    }
    //========================================================================
    public void SetIndicator(CursorIndicator indicator)
    {
        currentCursorIndicator = indicator;
        // Any indicator other than Attack falls back to the idle texture.
        if(currentCursorIndicator == CursorIndicator.Attack)
        {
            Cursor.SetCursor(pointerCursorAttack, Vector2.zero, CursorMode.Auto);
        }
        else
        {
            Cursor.SetCursor(pointerCursorIdle, Vector2.zero, CursorMode.Auto);
        }
    }
    //========================================================================
    private void OnCameraChangeMode(CameraMode mode)
    {
        // Only Cinematic hides the cursor; every other mode shows it again.
        if(mode == CameraMode.Cinematic)
        {
            Cursor.visible = false;
        }
        else
        {
            Cursor.visible = true;
        }
    }
}
