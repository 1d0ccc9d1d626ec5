/*
 * Rotates its transform 6 degrees around local X on every frame, so the spin speed depends on
 * frame rate.
 */
using UnityEngine;

public class PointerRotate : MonoBehaviour
{
    void Update()
    {
        transform.Rotate(new Vector3(6, 0, 0));
    }
}
