/*
 * Moves the object every frame in a direction chosen once at Start, and can also push it along
 * Physics.gravity.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{
    public bool gravity = false;
    public float speed = 30;
    public Vector3 baseDir = Vector3.zero;
    public Vector3 axis = Vector3.forward;

    private Vector3 dir;

    // Use this for initialization
    void Start()
    {
        // The components from 0 to 360 are never negative, so the normalized vector points into
        // the positive octant. Scaling by axis then masks it: the default forward axis keeps only
        // z, giving a length between 0 and 1.
        dir = new Vector3(Random.Range(0f, 360), Random.Range(0f, 360), Random.Range(0f, 360)).normalized;
        dir.Scale(axis);
        dir += baseDir;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(dir * speed * Time.deltaTime);

        // Adds a displacement of Physics.gravity per second in local space, the same every frame
        // rather than growing over time.
        if(gravity)
            transform.Translate(Physics.gravity * Time.deltaTime);
    }
}
