/*
 * Turns the kill edge collider on and off, so it is active only between the two calls.
 */
using UnityEngine;

public class BricksFallAnimHandler : MonoBehaviour
{
    public EdgeCollider2D killCollider;
    public void EnableKillCollider()
    {
        killCollider.enabled = true;
    }

    public void DisableKillCollider()
    {
        killCollider.enabled = false;
    }
}
