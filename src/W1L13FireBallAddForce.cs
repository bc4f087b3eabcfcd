/*
 * Breaks a rotating chain of at least seven Rigidbody2D children apart and later rebuilds it.
 * StopRotatingAndAddForce stops this object's RotateCircularSpike, makes each child dynamic and
 * pushes it. ResetFireStick makes the children kinematic again, puts them back at fixed local
 * positions and restarts rotation at 200.
 */
using UnityEngine;

public class W1L13FireBallAddForce : MonoBehaviour
{
    public float forceX;
    public float forceY;
    public float forceY2;

    public void StopRotatingAndAddForce()
    {
        GetComponent<RotateCircularSpike>().rotateSpeed = 0f;

        //parent
        transform.GetChild(0).GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        transform.GetChild(0).GetComponent<Rigidbody2D>().AddForce(new Vector2(forceX, forceY), ForceMode2D.Force);
        for (int i = 1; i < transform.childCount; i++)
        {
            // Each piece after the first gets a random push between 90 and the configured maximum
            // on each axis. With forceX 300, X falls between 90 and 300 and is then negated on a
            // coin toss (rand is 0 or 1), so the piece flies left or right with equal odds.
            float randomForceX = Random.Range(90, forceX);
            float randomForceY = Random.Range(90, forceY);
            int rand = Random.Range(0, 2);
            if (rand != 1) randomForceX = -randomForceX;

            transform.GetChild(i).GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            transform.GetChild(i).GetComponent<Rigidbody2D>().AddForce(new Vector2(randomForceX, randomForceY), ForceMode2D.Force);
        }
    }

    public void ResetFireStick()
    {
        transform.localRotation = Quaternion.Euler(0, 0, 180f);

        for (int i = 0; i < transform.childCount; i++)
        {
            // Velocity is zeroed before the switch because a kinematic body keeps moving at the
            // velocity it already has.
            transform.GetChild(i).GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            transform.GetChild(i).GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        }

        transform.GetChild(0).transform.localPosition = new Vector3(-0.335f, -0.031f, 0);
        transform.GetChild(1).transform.localPosition = new Vector3(-0.673f, -0.078f, 0);
        transform.GetChild(2).transform.localPosition = new Vector3(-1.017f, -0.109f, 0);
        transform.GetChild(3).transform.localPosition = new Vector3(-1.355f, -0.158f, 0);
        transform.GetChild(4).transform.localPosition = new Vector3(-1.697f, -0.183f, 0);
        transform.GetChild(5).transform.localPosition = new Vector3(-2.035f, -0.22f, 0);
        transform.GetChild(6).transform.localPosition = new Vector3(-2.365f, -0.267f, 0);

        GetComponent<RotateCircularSpike>().rotateSpeed = 200f;
    }
}
