/*
 * Drives the main camera. During gameplay it follows the hero unit caught from UnitManager's
 * registration event, and it can jump to a fixed view and later return. LateUpdate follows only
 * while input is unblocked, a hero exists, the mode is neither None nor Cinematic, and the default
 * view is active. SwitchToCamera saves a hero-relative return pose and clears the follow and input
 * flags. SwitchToCameraDefault restores those flags, either at once or after a smooth coroutine.
 * CameraData is the serializable position-and-rotation pair used for these poses.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public struct CameraData
{
    public Vector3 position;
    public Quaternion rotation;

    public CameraData(Vector3 position, Quaternion rotation)
    {
        this.position = position;
        this.rotation = rotation;
    }
}

public class CameraManager : Accessible<CameraManager>
{
    /// <summary>
    /// Starts as an empty delegate, so the Invoke in SetCameraMode works with no subscribers.
    /// </summary>
    public UnityAction<CameraMode> OnCameraChangeMode = (CameraMode a) => { return; };

    [Header("Camera Setting")]
    [Range(13.0f, 18.0f)]
    [SerializeField]
    private float currentPositionY = 14.5f;
    [SerializeField]
    private float offsetX = 3.0f;

    private CameraMode currentCameraMode;
    private CameraData currentDefaultCameraData;
    private Vector3 currentOffset;
    private Camera currentMainCamera;
    private Unit currentUnitHero;

    private bool currentBlockInput = true;
    private bool currentCameraDefault = true;

    public Camera mainCamera
    {
        get { return currentMainCamera; }
    }

    public CameraMode mode
    {
        get { return currentCameraMode; }
    }

    public bool isBlockInput
    {
        get { return currentBlockInput; }
    }

    private void Awake()
    {
        // The subscription happens in Awake, so the UnitManager must already be reachable through
        // Accessible. A hero registered before this point is not seen.
        UnitManager unitManager = Accessible<UnitManager>.current;
        unitManager.OnUnitRegister += OnUnitRegister;

        currentMainCamera = transform.GetComponent<Camera>();

        currentCameraMode = CameraMode.Gameplay;
        currentBlockInput = false;
    }

    private void OnUnitRegister(Unit unit)
    {
        // Only hero units are kept, and a later hero registration replaces the earlier one.
        if (unit != null && unit.belong == UnitBelong.Hero)
            currentUnitHero = unit;
    }

    private void LateUpdate()
    {
        if (currentBlockInput)
            return;

        if (currentUnitHero == null)
            return;

        if (currentCameraMode == CameraMode.None || currentCameraMode == CameraMode.Cinematic)
            return;

        if (currentCameraDefault == false)
            return;

        // The target adds offsetX to the hero's x, keeps its z and fixes the height at
        // currentPositionY. For example, a hero at (10, 0, 4) gives (13, 14.5, 4) with the
        // defaults. MoveTowards caps travel at 6 units per second.
        Vector3 newPosition = new Vector3(currentUnitHero.transform.position.x + offsetX, currentPositionY, currentUnitHero.transform.position.z);
        transform.position = Vector3.MoveTowards(transform.position, newPosition, 6.0f * Time.deltaTime);
    }

    public void SetCameraMode(CameraMode mode)
    {
        // Listeners are notified only on a real change, so setting the same mode twice is silent.
        if (currentCameraMode != mode)
        {
            currentCameraMode = mode;
            OnCameraChangeMode.Invoke(mode);
        }
    }

    public void SetShakeCamera()
    {

    }

    public void SwitchToCamera(CameraData data)
    {
        currentCameraDefault = false;
        currentBlockInput = true;

        // The return pose is built from the hero's current position and the camera's current
        // rotation. This needs a registered hero, because currentUnitHero is dereferenced here.
        Vector3 defaultPosition = new Vector3(currentUnitHero.transform.position.x + offsetX, currentPositionY, currentUnitHero.transform.position.z);

        currentDefaultCameraData = new CameraData(defaultPosition, transform.rotation);

        transform.position = data.position;
        transform.rotation = data.rotation;
    }

    public void SwitchToCameraDefault(bool isSmooth = true)
    {
        // An instant return recomputes the follow position from where the hero is now. The
        // rotation comes from the pose saved by SwitchToCamera.
        if (isSmooth == false)
        {
            Vector3 defaultPosition = new Vector3(currentUnitHero.transform.position.x + offsetX, currentPositionY, currentUnitHero.transform.position.z);
            transform.position = defaultPosition;
            transform.rotation = currentDefaultCameraData.rotation;

            currentCameraDefault = true;
            currentBlockInput = false;

            return;
        }

        // A smooth return heads for the position saved at switch time, not the hero's current
        // position; following resumes from there.
        StartCoroutine(TransformationTo(currentDefaultCameraData.position, currentDefaultCameraData.rotation));
    }

    /// <summary>
    /// After a 0.15 s pause, moves and turns back until both position and rotation match; follow
    /// and input flags are restored only once the loop exits.
    /// </summary>
    private System.Collections.IEnumerator TransformationTo(Vector3 position, Quaternion rotation)
    {
        yield return new WaitForSeconds(0.15f);

        // MoveTowards reaches the target exactly. Quaternion inequality compares with a small
        // tolerance, so the Slerp can end the loop.
        while (transform.position != position || transform.rotation != rotation)
        {
            yield return new WaitForEndOfFrame();

            transform.position = Vector3.MoveTowards(transform.position, position, 9.0f * Time.deltaTime);
            // Slerp by 8 × deltaTime closes a fraction of the remaining angle each frame, easing
            // the rotation out.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 8.0f * Time.deltaTime);
        }

        currentCameraDefault = true;
        currentBlockInput = false;
    }

}
