/*
 * Plays this object's particle system only while a collider tagged "Player" is inside its trigger,
 * and stops it at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampingFire : MonoBehaviour
{
    void Start()
    {
        GetComponent<ParticleSystem>().Stop();
    }

    void OnTriggerEnter(Collider obj)

    {
        if (obj.CompareTag("Player"))
            GetComponent<ParticleSystem>().Play();
    }

    void OnTriggerExit(Collider obj)
    {
        if (obj.CompareTag("Player"))
            GetComponent<ParticleSystem>().Stop();
    }
}
