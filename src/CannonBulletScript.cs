/*
 * Cannon bullet that rises or sinks to the player's height, shows its spikes, then slides right
 * until it reaches rightMostPosi or touches a Brick, where it drops under physics.
 * StartMovingUpwards starts a timed chain: Update moves the bullet to targetY plus offestY, and
 * arrival schedules TakeOutSpikes after 0.1 s. That plays the child animation and schedules
 * StartMovingRight after 0.5 s. Fall runs only once because of the falling flag.
 */
using UnityEngine;

public class CannonBulletScript : MonoBehaviour
{
    public float bulletUpMoveSpeed;
    public float bulletMoveRightSpeed;
    public float deathRotateSpeed;
    float rightMostPosi;

    bool moveUpwards;
    bool moveSideWays;
    Vector3 target;

    float targetY;
    public float offestY;
    float upMax, downMin;
    public Transform player;
    bool falling, rotate;
    public void StartMovingUpwards(float _playerY, float rightMostPos, float _upMax, float _downMin, Transform _player)
    {
        player = _player;
        targetY = _playerY;
        rightMostPosi = rightMostPos;
        moveUpwards = true;
        upMax = _upMax;
        downMin = _downMin;
        // targetY is clamped into [downMin, upMax]; with the player at y 5 and upMax 3, the bullet
        // aims for 3.
        if (targetY > upMax)
        {
            targetY = upMax;
        }

        if (targetY < downMin)
        {
            targetY = downMin;
        }
        // After 0.3 s the target is read again from the live player position, so the bullet
        // follows where the player has moved.
        Invoke("ResetTarget", 0.3f);
    }

    public void ResetTarget()
    {
        targetY = player.position.y;
        if (targetY > upMax)
        {
            targetY = upMax;
        }

        if (targetY < downMin)
        {
            targetY = downMin;
        }
    }
    public void Update()
    {
        if(rotate)
        {
            transform.Rotate(0, 0, deathRotateSpeed * Time.deltaTime);
        }

        if (moveUpwards)
        {
            target = new Vector3(transform.position.x, targetY + offestY, 0);
            transform.position = Vector3.MoveTowards(transform.position, target, bulletUpMoveSpeed * Time.deltaTime);
            // MoveTowards lands exactly on the target, so this equality holds on arrival, and
            // clearing moveUpwards schedules the spike step just once.
            if (transform.position == target)
            {
                Invoke("TakeOutSpikes", 0.1f);

                moveUpwards = false;
            }
        }

        if (moveSideWays)
        {
            target = new Vector3(rightMostPosi, transform.position.y, 0);
            transform.position = Vector3.MoveTowards(transform.position, target, bulletMoveRightSpeed * Time.deltaTime);

            if (transform.position == target)
            {
                Fall();
            }
        }
    }

    private void TakeOutSpikes()
    {
        transform.GetChild(0).GetComponent<Animation>().Play();
        Invoke("StartMovingRight", 0.5f);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        
        if (collision.gameObject.name.Contains("Brick"))
        {
            Fall();
            moveSideWays = false;
        }

    }

    public void Fall()
    {
        if(!falling)
        {
            moveSideWays = false;
            // Switching to Dynamic hands the bullet to physics; the impulse throws it left and
            // slightly up while Update spins it.
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            falling = true;
            GetComponent<Rigidbody2D>().AddForce(new Vector2(-2f, 0.5f), ForceMode2D.Impulse);
            rotate = true;
        }
        
    }

    void StartMovingRight()
    {
        moveSideWays = true;
    }
}
