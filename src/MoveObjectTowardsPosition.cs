/*
 * Slides this object horizontally toward a player's x, keeping its own y and a z of 0, with the
 * target x clamped to at most -1.852. MoveTowardsPlayer starts the chase. Update re-aims at the
 * player's current position each frame until the object arrives. ResetAll stops the movement and
 * returns the object to its local start.
 */
using UnityEngine;

public class MoveObjectTowardsPosition : MonoBehaviour 
{
    public float speed;
    public Vector3 targetPos;
    bool shouldMove;
    Transform player;
    
    public void MoveTowardsPlayer(Vector3 _pos,Transform _player)
    {
        if (_pos.x > -1.852f)
        {
            targetPos = new Vector3(-1.852f, transform.position.y, 0f);
        }
        else
        {
            targetPos = new Vector3(_pos.x, transform.position.y, 0f);
        }
        shouldMove = true;
        player = _player;
    }

    public void ResetAll()
    {
        shouldMove = false;
        transform.localPosition = new Vector3(-3.852f, 0.388f, 0f);
    }

    void Update ()
    {
        if(shouldMove)
        {
            if(player.position.x > -1.852f)
            {
                targetPos = new Vector3(-1.852f, transform.position.y, 0f);
            }
            else
            {
                targetPos = new Vector3(player.position.x, transform.position.y, 0f);
            }
            transform.position = Vector3.MoveTowards(transform.position, targetPos, speed * Time.deltaTime);

            if(transform.position == targetPos)
            {
                shouldMove = false;
            }
        }
	}
}
