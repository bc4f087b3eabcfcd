/*
 * Receives 2D trigger-enter callbacks, but its handler takes no action.
 */
using UnityEngine;

public class testcollission : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D collision)
	{
		
	}
}
