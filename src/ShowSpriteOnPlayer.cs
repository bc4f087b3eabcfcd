/*
 * Enables this object's sprite when an object whose name contains Character collides with it.
 */
using UnityEngine;

public class ShowSpriteOnPlayer : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.name.Contains("Character"))
        {
            GetComponent<SpriteRenderer>().enabled = true;
        }
    }
}
