/*
 * Any trigger entry by a Brick-named object calls the parent CannonBulletScript's Fall.
 */
using UnityEngine;

public class TellDadToFall : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision) {
		if(collision.gameObject.name.Contains("Brick"))
			transform.parent.GetComponent<CannonBulletScript>().Fall();
	}
}
