using UnityEngine;

/// <summary>
/// Keeps the camera at its offset to the target, after the target has moved in Update.
/// </summary>
public class FollowTargetCamera : MonoBehaviour
{
    public Transform Target;
    public Vector3 offset = new Vector3(0, 10, -15);

    void LateUpdate()
    {
        if (Target)
        {
            transform.position = Target.position + offset;
        }
    }
}
