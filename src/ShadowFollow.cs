/*
 * Keeps this object flat on the ground (y = 0) under target, after every Update.
 */
using UnityEngine;

public class ShadowFollow : MonoBehaviour
{
    public Transform target;

    void LateUpdate()
    {
        Vector3 pos = target.position;
        pos.y = 0;
        transform.position = pos;
    }
}
