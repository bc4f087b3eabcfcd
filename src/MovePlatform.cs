/*
 * Moves this object left while A is held and right while D is held, with A winning if both are
 * held. It moves at maxMoveSpeed units per second, scaled by Time.deltaTime.
 */
using UnityEngine;

public class MovePlatform : MonoBehaviour {

    public float moveSpeed;
    public float maxMoveSpeed;
	void Start () {
		
	}
	
	void Update () {
        if (Input.GetKey(KeyCode.A))
        {
            moveSpeed = -maxMoveSpeed;
        }
        else if (Input.GetKey(KeyCode.D))
        {
            moveSpeed = maxMoveSpeed;
        }
        else
        {
            moveSpeed = 0;
        }

        transform.position += new Vector3(moveSpeed * Time.deltaTime, 0, 0);
	}

    private void FixedUpdate()
    {
       
    }
}
