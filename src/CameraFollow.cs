using UnityEngine;

/// <summary>
/// Keeps the camera over its target's x.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public Transform target;

    void LateUpdate()
    {
        if (target)
        {
            transform.position = new Vector3(target.position.x, transform.position.y, transform.position.z);
        }
    }
}
