/*
 * Test pauses play in the Unity editor through Debug.Break whenever called.
 */
using UnityEngine;

public class testScript : MonoBehaviour
{
	public void Test()
	{
		Debug.Break();
	}
}
