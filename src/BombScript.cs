/*
 * Falling bomb that moves down at moveDownSpeed units per second and removes itself after three
 * seconds. When it touches an obstacle, a spike ball or a wall collider, it destroys itself and
 * asks its DropBombs owner for an explosion.
 */
using UnityEngine;

public class BombScript : MonoBehaviour
{
    public float moveDownSpeed;
    public DropBombs dropBombsScript;
    // Start is called before the first frame update
    void Start()
    {
 
    }


    public void Setup(DropBombs _dropBombs)
    {
        dropBombsScript = _dropBombs;
        Destroy(this.gameObject, 3);
    }
    // Update is called once per frame
    void Update()
    {
        transform.position = transform.position - (new Vector3(0, moveDownSpeed, 0) * Time.smoothDeltaTime);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Obstacle" || collision.tag == "SpikeBall")
        {
            Destroy(this.gameObject);
            // Destroy takes effect at the end of the frame, so transform.position still gives the
            // bomb's last spot here.
            dropBombsScript.InstantiateExplosion(transform.position);
        }

        if (collision.transform.tag == "WallColliders")
        {
            Destroy(this.gameObject);
            dropBombsScript.InstantiateExplosion(transform.position);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {

    }
}
