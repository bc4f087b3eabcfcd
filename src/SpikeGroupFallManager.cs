/*
 * Moves a set of child transforms between two pivot transforms so they follow whichever pivot is
 * turned, and returns the group to a start pose. The switch methods reparent every child to one
 * pivot. ResetAll chooses its reset by the object's exact name, zeroing pivot rotations and
 * placing the group at fixed local positions.
 */
using UnityEngine;

public class SpikeGroupFallManager : MonoBehaviour
{
	public Transform leftPivot;
	public Transform rightPivot;
	public Transform[] allChildren;


	public void SwitchParent()
	{
		for(int i = 0; i < allChildren.Length; i++)
		{
			allChildren[i].transform.SetParent(rightPivot);
		}
	}
	public void SwitchParent2()
	{
		for(int i = 0; i < allChildren.Length; i++)
		{
			allChildren[i].transform.SetParent(leftPivot);
		}
	}
	public void ResetGroupSpike()
	{
		gameObject.SetActive(false);
	}

	public void ResetAll()
	{
		// Names other than these three match no branch, so nothing is reset.
		if(name == "FirstObstacles (4)")
		{
			rightPivot.transform.localRotation = Quaternion.identity;

			for(int i = 0; i < allChildren.Length; i++)
			{
				allChildren[i].transform.SetParent(leftPivot);
			}

			leftPivot.transform.localRotation = Quaternion.identity;
			transform.localPosition = new Vector3(0, -13.69f, 0);
		}

		if(name == "FirstObstacles (5)")
		{
			leftPivot.transform.localRotation = Quaternion.identity;

			for(int i = 0; i < allChildren.Length; i++)
			{
				allChildren[i].transform.SetParent(rightPivot);
			}

			rightPivot.transform.localRotation = Quaternion.identity;
			transform.localPosition = new Vector3(0.651f, -23.72f, 0);
		}

		if(name == "FirstObstacles (6)")
		{
			leftPivot.localPosition = new Vector3(-0.35f, -21.5f, 0);
			leftPivot.localRotation = Quaternion.identity;
		}
	}
}
