/*
 * Spawns bombs at bombDropPos on a repeating timer while dropBombs is set, and creates explosions
 * for bombs that hit something. Bombs and explosions are kept under their own parents so they can
 * be hidden or cleared together. The same flag gates spawning and explosions, so after
 * StopDroppingBombs any bombs still falling vanish without exploding.
 */
using UnityEngine;

public class DropBombs : MonoBehaviour
{
    public bool dropBombs;
    public GameObject bombPrefab;
    public Transform bombParent;
    public Transform bombDropPos;

    public GameObject explosionPrefab;
    public Transform explosionParent;

    // Start is called before the first frame update
    void Start()
    {

        
    }

    public void StartDroppingBombsFaster()
    {
        // Cancelling first keeps repeated start calls from stacking timers; with this method the
        // first bomb comes after 1.2 s instead of 1.5 s.
        CancelInvoke("DropBomb");
        dropBombs = true;
        InvokeRepeating("DropBomb", 1.2f, 1.5f);
    }

    public void StartDroppingBombs()
    {
        CancelInvoke("DropBomb");
        dropBombs = true;
        InvokeRepeating("DropBomb", 1.5f, 1.5f);
    }
    public void StopDroppingBombs()
    {
        CancelInvoke("DropBomb");
        dropBombs = false;
    }

    public void DeactivateBombs()
    {
        explosionParent.gameObject.SetActive(false);
        bombParent.gameObject.SetActive(false);
    }

    public void DestroyBombsAndExplosions()
    {
        foreach (Transform explosions in explosionParent.transform)
        {
            Destroy(explosions.gameObject);
        }

        foreach (Transform bombs in bombParent.transform)
        {
            Destroy(bombs.gameObject);
        }
    }

    void DropBomb()
    {
        if (dropBombs)
        {
            GameObject bombs = Instantiate(bombPrefab, bombDropPos.position, Quaternion.identity);
            bombs.GetComponent<BombScript>().Setup(this);
            bombs.transform.SetParent(bombParent);
        }
    }

    public void SetBombDropPos(Transform _pos)
    {
        bombDropPos = _pos;
    }

    public void InstantiateExplosion(Vector3 _pos)
    {
        if (dropBombs)
        {
            GameObject explosion = Instantiate(explosionPrefab, _pos, Quaternion.identity);
            explosion.transform.SetParent(explosionParent);
            // Explosions are removed after five seconds.
            Destroy(explosion, 5f);
        }
    }
}
