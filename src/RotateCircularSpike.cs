using UnityEngine;

/// <summary>
/// Turns its object by rotateSpeed degrees a second.
/// </summary>
public class RotateCircularSpike : MonoBehaviour
{
    public float rotateSpeed;

    void Update()
    {
        transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
    }
}
