/*
 * Cannon that, once started, spawns a bullet after one second and then every 1.5 s. It hands each
 * bullet the player's height and the movement limits, and parents the bullet to itself so
 * ResetLater can find and remove live bullets.
 */
using UnityEngine;

public class CannonScript : MonoBehaviour
{
    public Transform player;
    public GameObject bulletToFire;
    public Transform bulletFirePos;
    public Transform rightMostPos;
    public Transform upMax, downMin;

    // Start is called before the first frame update
    void Start()
    {
    }

    void FireBullet()
    {
        GameObject bullet = Instantiate(bulletToFire, bulletFirePos.position, Quaternion.identity);
        bullet.transform.SetParent(transform);
        CannonBulletScript bulletScript = bullet.GetComponent<CannonBulletScript>();
        bulletScript.StartMovingUpwards(player.position.y, rightMostPos.position.x, upMax.transform.position.y, downMin.transform.position.y, player);
        // Bullets that never leave are still removed after 30 seconds.
        Destroy(bullet, 30f);
    }

    public void StartShootingCannon()
    {
        InvokeRepeating("FireBullet", 1f, 1.5f);
    }

    public void StopShootingCannon()
    {
        CancelInvoke("FireBullet");
    }

    public void ResetLater()
    {
        // Bullets fired before the restart are removed.
        foreach (CannonBulletScript bullet in GetComponentsInChildren<CannonBulletScript>())
        {
            Destroy(bullet.gameObject);
        }
    }
    
}
