/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.Events;


public class UIViewerJornal : MonoBehaviour
{
    void Start ()
    {
		
    }
	
    void Update ()
    {
		
    }
    
}
