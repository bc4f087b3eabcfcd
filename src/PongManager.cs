/*
 * Slides the object along x at the speed set through SetSpeed, stopping at a fixed left or right
 * limit chosen by the speed's sign. A speed of zero leaves it still.
 */
using UnityEngine;

public class PongManager : MonoBehaviour
{
    public float moveSpeed;

    public void SetSpeed(float _moveSpeed)
    {
        // The stored speed is 1.5 times the argument, so 2 becomes 3.
        moveSpeed = (_moveSpeed * 1.5f);
    }

    // Update is called once per frame
    public void Update()
    {
        if (moveSpeed < 0f)
        {
            if (transform.position.x > -2.222f)
            {
                transform.position += new Vector3((moveSpeed * Time.deltaTime), 0f, 0f);
            }
        }

        if (moveSpeed > 0f)
        {
            if (transform.position.x < 2.532f)
            {
                transform.position += new Vector3((moveSpeed * Time.deltaTime), 0f, 0f);
            }
        }
    }
}
