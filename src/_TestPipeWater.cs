/*
 * Holds pipe-water settings and prefabs and starts three coroutines that each wait timeTo seconds
 * and then end. DestroyAllWater removes every child object at once.
 */
using UnityEngine;
using System.Collections;

public class _TestPipeWater : MonoBehaviour {

	public GameObject prefab;
	public GameObject prefab2;
	public GameObject prefab3;
	public Vector3 pos;
	public Vector3 pos2;
	public Vector3 pos3;
	public float timeTo;

	public bool waterPipe1On;
	public bool waterPipe2On;
	public bool waterPipe3On;

	public bool waterPipe1Broken;
	public bool waterPipe2Broken;
	public bool waterPipe3Broken;

	public int order1 = -7;
	public int order2 = -7;



	void Start () {
		StartCoroutine ("InstantiatleWaterElement");
		StartCoroutine ("InstantiatleWaterElement2");
		StartCoroutine ("InstantiatleWaterElement3");
	}

	IEnumerator InstantiatleWaterElement() {
			yield return new WaitForSeconds(timeTo);
	}

	IEnumerator InstantiatleWaterElement2() {
			yield return new WaitForSeconds(timeTo);
	}

	IEnumerator InstantiatleWaterElement3() {
			yield return new WaitForSeconds(timeTo);
	}

	public void DestroyAllWater()
	{
		int i = 0;
		order1 = -7;
		// Children are copied into an array first so that destroying them does not alter the
		// transform's child list while it is being walked.
		GameObject[] allChildren = new GameObject[transform.childCount];
		//find all child obj and store to that array
		foreach (Transform child in transform)
		{
			allChildren[i] = child.gameObject;
			i += 1;
		}
		//now destroy them
		foreach (GameObject child in allChildren)
		{
			// DestroyImmediate removes each child within this call rather than at the end of the
			// frame.
			DestroyImmediate(child.gameObject);
		}
	}
}
