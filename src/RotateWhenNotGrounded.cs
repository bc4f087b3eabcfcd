/*
 * Turns this object toward upright while the player is grounded and toward upside down (180° on z)
 * while airborne, at up to 250 degrees per second. Start and ResetRotation snap it back to
 * upright.
 */
using UnityEngine;

public class RotateWhenNotGrounded : MonoBehaviour
{
    public PlayerManager player;
    public float rotateSpeed;
    bool rotateTo180;
    private Quaternion targetRotation;
    // Start is called before the first frame update
    void Start()
    {
        transform.rotation = Quaternion.identity;
    }
    public void ResetRotation()
    {
        transform.rotation = Quaternion.identity;
    }
    // Update is called once per frame
    void Update()
    {
        if (player.grounded)
        {
            rotateTo180 = true;
            targetRotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            rotateTo180 = false;
            targetRotation = Quaternion.Euler(0, 0, 180);
        }
        // A full 180-degree flip takes 0.72 seconds at this rate.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, Time.deltaTime * 250);
    }
}
