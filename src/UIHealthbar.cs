/*
 * Shows a unit's hit points on a slider that turns to face the camera and changes colour at set
 * levels. The bar listens to the unit's hit point event and to the camera manager's mode event. It
 * updates the value and fill colour on every change and hides the bar outside gameplay mode. The
 * colour levels are zero until Start has run.
 */
using UnityEngine;
using UnityEngine.UI;

//MonoBehaviour  implementation of object changed bar
public class UIHealthbar : MonoBehaviour
{
    [Header("Reference")]
    [SerializeField] private Unit            pointerUnit;
    [SerializeField] private Slider          pointerBar;             
    [SerializeField] private Image           pointerImageBar;        
    private float                            currentMinColor;
    private float                            currentMiddleColor;
    private float                            currentMaxColor;
    //==================================================================
    private void Awake()
    {
        Accessible<CameraManager>.current.OnCameraChangeMode += OnCameraChangeMode;
        pointerUnit.OnChangeHitPoints += OnChangeHitPoints;
    }
    //==================================================================
    private void Start()
    {
        // The slider range comes from the unit's stats at Start, and the bar begins full whatever
        // the unit's current hit points are.
        pointerBar.maxValue  = pointerUnit.stats.hitPoints;
        pointerBar.value     = pointerBar.maxValue;
        // Color thresholds taken from max HP; at 90 HP: red up to 30, yellow from over 30 to 45,
        // green above 45.
        currentMinColor      = pointerBar.maxValue / 3;
        currentMiddleColor   = pointerBar.maxValue / 2;
        currentMaxColor      = pointerBar.maxValue;
        // Runs the handler once so the first colour matches the full bar.
        OnChangeHitPoints(pointerBar.value);
    }
    //==================================================================
    private void OnDestroy()
    {
        // CameraManager outlives a fallen unit, so its event lets go of this bar; when the scene
        // unloads the manager may be gone first.
        if (Accessible<CameraManager>.current != null)
        {
            Accessible<CameraManager>.current.OnCameraChangeMode -= OnCameraChangeMode;
        }
    }
    //==================================================================
    private void Update()
    {
        if(pointerBar == null)
        {
            return;
        }
        // Turns the bar so its forward points along the camera's back direction, using the
        // camera's up. The slider then lies parallel to the view plane instead of aiming at the
        // camera position.
        pointerBar.transform.LookAt(pointerBar.transform.position + Camera.main.transform.rotation * Vector3.back, Camera.main.transform.rotation * Vector3.up);
    }
    //=========================================================================
    private void OnChangeHitPoints(float hitpoints)
    {
        pointerBar.value = hitpoints;
        // The comparisons are strict, so a value equal to a level falls into the lower colour. For
        // example, exactly 45 of 90 is yellow.
        if(hitpoints > currentMiddleColor)
        {
            pointerImageBar.color = Color.green;
        }
        else if(hitpoints > currentMinColor)
        {
            pointerImageBar.color = Color.yellow;
        }
        else if(hitpoints <= currentMinColor)
        {
            pointerImageBar.color = Color.red;
        }
    }
    //=========================================================================
    private void OnCameraChangeMode(CameraMode mode)
    {
        if(pointerBar == null)
        {
            return;
        }
        // Only Gameplay shows the bar; any other mode hides it.
        if(mode == CameraMode.Gameplay)
        {
            pointerBar.gameObject.SetActive(true);
        }
        else
        {
            pointerBar.gameObject.SetActive(false);
        }
    }
}
