/*
 * Restarts particle system ps each time this object is enabled.
 */
using UnityEngine;

public class FogScript : MonoBehaviour
{

    public ParticleSystem ps;
    void OnEnable()
    {
        ps.Play();
    }
}
