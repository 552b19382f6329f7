/*
 * Gives the object a random local rotation at Start, then moves it along a fixed local axis every
 * frame.
 */
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
    public bool gravity=false;
    public float speed = 30;
    public Vector3 rotation = Vector3.forward;
    public Vector3 axis = Vector3.forward;

    private Vector3 dir;
	
	// Use this for initialization
	void Start ()
    {
        // Each random angle is multiplied by the matching component of rotation, so the default
        // forward vector randomizes only the z angle and zeroes the others.
        dir = new Vector3(Random.Range(0f, 360), Random.Range(0f, 360), Random.Range(0f, 360)); 
        dir.Scale(rotation);
        transform.localEulerAngles = dir;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Because the move is in Space.Self, the random rotation from Start decides the world
        // direction.
        transform.Translate(axis * speed * Time.deltaTime,Space.Self);
	}
}
