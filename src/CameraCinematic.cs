/*
 * Marks a cinematic viewpoint: at Start it hides the pointer object and records its own position
 * and rotation as a CameraData, which other scripts read through data.
 */
using UnityEngine;

public class CameraCinematic : MonoBehaviour
{
    [Header("Reference")]
    [SerializeField] GameObject pointerCamera;

    private CameraData currentCameraData;

    /// <summary>
    /// This is null until Start runs and is never refreshed afterwards, so moving the object later
    /// does not change the recorded view.
    /// </summary>
    public CameraData data { get { return currentCameraData; } }

    // Start is called before the first frame update
    void Start()
    {
        pointerCamera.SetActive(false);
        currentCameraData = new CameraData(transform.position, transform.rotation);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.white;
        Matrix4x4 temporaryMatrix = Gizmos.matrix;
        Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
        Gizmos.DrawFrustum(Vector3.zero, Camera.main.fieldOfView, 100, 0.01f, Camera.main.aspect);
        // Restoring the saved matrix keeps later gizmos out of this object's space.
        Gizmos.matrix = temporaryMatrix;
    }
}
