using UnityEngine;

/// <summary>
/// The guide arrow: turns to face its target every frame.
/// </summary>
public class ArrowPointing : MonoBehaviour
{
    Transform target;

    public void SetTarget(Transform newTarget)
    {
        target = newTarget;
    }

    void Update()
    {
        if (target)
        {
            transform.LookAt(target);
        }
    }
}
