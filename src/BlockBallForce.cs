/*
 * Parents any colliding object to this block on contact and returns it to defaultParent when
 * contact ends.
 */
using UnityEngine;

public class BlockBallForce : MonoBehaviour
{
    public float forceX, forceY;
    public Transform defaultParent;
    void OnCollisionEnter2D(Collision2D collision)
    {
        collision.transform.SetParent(this.transform);
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        collision.transform.SetParent(defaultParent);
    }
}
