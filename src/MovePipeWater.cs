/*
 * Moves this object along a path made from its children's world positions and destroys it after it
 * reaches the last one. On each point reached, the index advances and the rotation is set by the
 * next leg: 0 degrees when x changes, and 90 degrees when x stays the same, which is a vertical
 * leg.
 */
using UnityEngine;

public class MovePipeWater : MonoBehaviour 
{
    Vector3[] points;
    Vector3 nextPoint;
    public Transform starParticle;
    public float moveSpeed;
    int currentIndex = 0;
    bool activated;
    public bool iceBlocks;

    bool isMoving = false;

    public void StartMoving()
    {
        // The points are snapshotted before moving starts, because the children travel with this
        // parent; reading them later would give shifted positions.
        points = new Vector3[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
        {
            points[i] = transform.GetChild(i).position;
        }

        nextPoint = points[0];
        currentIndex = 0;
        isMoving = true;
    }


    void Update () 
	{
        if(isMoving)
        {
            transform.position = Vector3.MoveTowards(transform.position, nextPoint, moveSpeed * Time.deltaTime);

            if (transform.position == nextPoint)
            {
                currentIndex += 1;


                if (currentIndex >= transform.childCount)
                {
                    isMoving = false;
                    Destroy(this.gameObject);
                }
                else
                {
                    nextPoint = points[currentIndex];

                    if (nextPoint.x != points[currentIndex - 1].x)
                    {
                        transform.rotation = Quaternion.Euler(0, 0, 0);
                    }
                    else
                    {
                        transform.rotation = Quaternion.Euler(0, 0, 90);
                    }
                }

            }
        }

	}
}
