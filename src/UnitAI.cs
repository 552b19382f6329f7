/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class UnitAI : MonoBehaviour 
{
	void Start ()
	{
		
	}
	
	void Update () 
	{
		
	}
}
