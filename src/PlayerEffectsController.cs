/*
 * Starts and stops the player's run particle effect on request.
 */
using UnityEngine;

public class PlayerEffectsController : MonoBehaviour
{
    public ParticleSystem runEffect;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// The isPlaying check stops repeated calls from restarting an effect that is already running.
    /// </summary>
    public void playRunEffect()
    {
        if (!runEffect.isPlaying)
            runEffect.Play();
    }

    public void stopRunEffect()
    {
        runEffect.Stop();
    }
}
