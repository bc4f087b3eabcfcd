/*
 * Deactivates this tile when a trigger tagged BombExplosion enters it.
 */
using UnityEngine;

public class BreakTiles : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "BombExplosion")
        {
            this.gameObject.SetActive(false);
        }
    }
}
