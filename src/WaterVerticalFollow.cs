/*
 * Raises this object toward a fixed offset above the player's height once StartFollowingPlayer is
 * called. ResetWater stops it and puts it back at its starting local position.
 */
using UnityEngine;

public class WaterVerticalFollow : MonoBehaviour
{
    Vector3 target;
    public Transform player;
    public bool shouldFollow;

    public float offestY;

    public float speed;

    public void StartFollowingPlayer(Transform _player)
    {
        shouldFollow = true;
        player = _player;
    }

    void Update()
    {
        if (shouldFollow)
        {
            // Moves only while the water is no more than 0.2 above the player. With the player at
            // y 3 and offestY 1, it heads for 4 but stops once it passes 3.2.
            if (transform.position.y <= player.transform.position.y + 0.2f)
            {
                target = new Vector3(transform.position.x, player.position.y + offestY, 0);
                transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            }
        }     
    }

    public void ResetWater()
    {
        shouldFollow = false;
        transform.localPosition = new Vector3(0f, 0.048f, 0f);
    }
}
