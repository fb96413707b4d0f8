/*
 * Cancels inherited rotation by resetting world rotation each LateUpdate.
 */
using UnityEngine;

public class RotationLock : MonoBehaviour {

    void LateUpdate()
    {
        transform.rotation = Quaternion.identity;
    }
}
