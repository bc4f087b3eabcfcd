/*
 * Loops the starParticle transform endlessly through the world positions of this object's first
 * four children, which are read once in Start. It moves at moveSpeed units per second and wraps
 * from the fourth point back to the first. When iceBlocks is set, the first collision calls
 * W1L11DecrementScale once, and Activate clears the flag so that the next collision fires it
 * again.
 */
using UnityEngine;

public class MoveStarParticle : MonoBehaviour 
{
    
    Vector3[] points = new Vector3[4];
    Vector3 nextPoint;
    public Transform starParticle;
    public float moveSpeed;
    int currentIndex = 0;
    bool activated;
    public bool iceBlocks;

    void Start () 
	{
        points[0] = transform.GetChild(0).position;
        points[1] = transform.GetChild(1).position;
        points[2] = transform.GetChild(2).position;
        points[3] = transform.GetChild(3).position;

        nextPoint = points[0];
        currentIndex = 0;

    }
	
	
	void Update () 
	{
        starParticle.position = Vector3.MoveTowards(starParticle.position, nextPoint, moveSpeed * Time.deltaTime);

        if (starParticle.position == nextPoint)
		{
            currentIndex += 1;

            if(currentIndex >= 4)
            {
                currentIndex = 0;
            }

            nextPoint = points[currentIndex];
        }
	}

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (iceBlocks && !activated)
        {
            AnimationTriggerManager.instance.W1L11DecrementScale();
            activated = true;
        }
    }

    public void Activate()
    {
        activated = false;
    }
}
