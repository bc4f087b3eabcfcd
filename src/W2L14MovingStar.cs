/*
 * Moves a spinning star through points in order and destroys it at the last point. On contact it
 * also destroys itself together with any object whose name contains "MovingStarObject". It asks
 * AnimationTriggerManager to break any pipe whose name contains "MovingStarBreakPipe".
 */
using UnityEngine;

public class W2L14MovingStar : MonoBehaviour
{
    public Vector3[] points;
    private Vector3 nextPoint;
    public float moveSpeed;
    private int currentIndex;
    private bool isMoving;
    public Vector3 startPos;   //custom

    public float rotateSpeed;

    void Start()
    {
        StartMoving();
    }

    public void StartMoving()
    {
        // points must hold at least one entry, or this index fails.
        nextPoint = points[0];
        currentIndex = 0;
        isMoving = true;
    }

    void Update()
    {
        if (isMoving)
        {
            transform.Rotate(0f, 0f, rotateSpeed * Time.deltaTime);   //rotates the spikedBall to looks like it's moving

            transform.position = Vector3.MoveTowards(transform.position, nextPoint, moveSpeed * Time.deltaTime);
            // MoveTowards lands exactly on the target once it is within one step, so this equality
            // test does fire on arrival.
            if (transform.position == nextPoint)
            {
                currentIndex++;

                if (currentIndex >= points.Length)
                {
                    isMoving = false;
                    Destroy(gameObject);
                }
                else
                {
                    nextPoint = points[currentIndex];
                }
            }
        }
    }
    /// <summary>
    /// Only stops motion and moves the star back. Calling StartMoving afterwards restarts the path
    /// from points[0].
    /// </summary>
    public void ResetPlatform()
    {
        isMoving = false;
        transform.position = startPos;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        //to break the pipe when it hits it
        if (collision.name.Contains("MovingStarBreakPipe"))
        {
            AnimationTriggerManager.instance.W2L14BreakPipe(collision.name);
        }

        if(collision.name.Contains("MovingStarObject"))
        {
            Destroy(collision.gameObject);
            Destroy(gameObject);
        }
    }
}
