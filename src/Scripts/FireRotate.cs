/*
 * Spins this object around its z axis at 180 degrees per second.
 */
using UnityEngine;

public class FireRotate : MonoBehaviour
{
    void Update()
    {
        transform.Rotate(Vector3.forward * 180 * Time.deltaTime);
    }
}
