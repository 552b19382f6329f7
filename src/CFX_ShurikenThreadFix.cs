/*
 * Restarts every particle system under the object one frame after it is enabled, with emission
 * switched off in between.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
    ParticleSystem[] systems;
	
	// Use this for initialization
	void OnEnable ()
    {
        // GetComponentsInChildren also returns systems on this object itself. The array is kept in
        // a field so that WaitFrame re-enables the same set.
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in systems)
        {
            ps.enableEmission = false;
        }
        StartCoroutine("WaitFrame");
	}

    IEnumerator WaitFrame()
    {
        yield return null;
        foreach (ParticleSystem ps in systems)
        {
            ps.enableEmission = true;
            // Play(true) also starts the system's children.
            ps.Play(true);
        }
    }
}
