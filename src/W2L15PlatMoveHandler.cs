/*
 * Carries whatever lands on it along the pointsL15 path. Touching objects are parented to the
 * platform so they ride along, and they are handed back to normalParent when contact ends. The
 * first touch while idle starts the route, which stops at its last point without looping.
 */
using UnityEngine;

public class W2L15PlatMoveHandler : MonoBehaviour
{
    public GameObject player;
    public GameObject normalParent;

    bool moving;

    public Vector3[] pointsL15;
    public Vector3[] pointsL16;

    private Vector3 nextPoint;
    public float moveSpeed;
    private int currentIndex;
    private bool isMoving;
    public Vector3 startPos;



    private void OnCollisionEnter2D(Collision2D collision)
    {
        collision.transform.SetParent(transform);

        if (!isMoving)
        {
            StartMoving(15);
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        collision.transform.SetParent(normalParent.transform);
    }

    //custom coding
    public void StartMoving(int level)
    {
        if (level == 15)
        {
            nextPoint = pointsL15[0];
            currentIndex = 0;
            isMoving = true;
        }
    }

    void Update()
    {
        if (isMoving)
        {
            transform.position = Vector3.MoveTowards(transform.position, nextPoint, moveSpeed * Time.deltaTime);
            if (transform.position == nextPoint)
            {
                currentIndex++;

                if (currentIndex >= pointsL15.Length)
                {
                    isMoving = false;
                }
                else
                {
                    nextPoint = pointsL15[currentIndex];
                }
            }
        }
    }

    public void ResetPlatform()
    {
        isMoving = false;
        transform.position = startPos;
    }
}
