/*
 * Destroys its own GameObject once every particle system on it and its children has stopped, if
 * removeAfterPlaying is set.
 */
using UnityEngine;

public class ParticleEffect : MonoBehaviour
{

    [Header("Particle Behaviour")]
    [SerializeField]
    private bool removeAfterPlaying;
    [Range(0.0F, 1.0F)]
    [SerializeField]
    private float delayRemove = 1.0F;

    private ParticleSystem[] currentParticle;
    bool isRemoving;

    #region MonoBehaviour-------------------------------------------

    private void Awake()
    {
        // Collected once; GetComponentsInChildren also includes systems on this object itself.
        currentParticle = transform.GetComponentsInChildren<ParticleSystem>();
    }

    private void FixedUpdate()
    {
        if (!removeAfterPlaying)
        {
            return;
        }

        // isRemoving keeps Destroy from being scheduled again on later FixedUpdate calls.
        if (!IsAnyParticleSystemAlive() && !isRemoving)
        {
            isRemoving = true;
            // Waits delayRemove seconds, 0 to 1 as set in the Inspector, before destroying.
            Destroy(gameObject, delayRemove);
        }
    }

    #endregion

    #region Private methods-----------------------------------------

    /// <summary>
    /// Returns true if at least one system is alive; with no systems it returns false.
    /// </summary>
    private bool IsAnyParticleSystemAlive()
    {
        // With no particle systems this returns false, so the object is removed at the first
        // FixedUpdate.
        for (int i = 0; i < currentParticle.Length; i++)
        {
            if (currentParticle[i].IsAlive())
            {
                return true;
            }
        }

        return false;
    }

    #endregion-----------------------------------------------------
}
