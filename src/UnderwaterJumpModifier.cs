/*
 * Caps the downward speed of this object's Rigidbody2D at 0.7 units per second, except while
 * dashTimeLeft, which other code can set, is counting down to zero.
 */
using UnityEngine;

public class UnderwaterJumpModifier : MonoBehaviour
{
    Rigidbody2D rb;
    public PlayerManager playerManager;

    bool jumping;
    public float downVelocity;

    public float jumpForce;
    public float jumpTime;
    float jumpTimeLeft;

    public float dashTimeLeft;
    bool dashing;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        playerManager = GetComponent<PlayerManager>();
    }

    private void FixedUpdate()
    {
        if (dashTimeLeft > 0)
        {
            dashTimeLeft -= Time.deltaTime;
        }
        else
        {
            // Only falling speed is clamped. Horizontal speed and upward motion are left
            // unchanged.
            if (rb.velocity.y < -0.7f)
            {
                rb.velocity = new Vector2(rb.velocity.x, -0.7f);
            }
        }  
    }

    void NotJumping()
    {
        jumping = false;
    }
}
