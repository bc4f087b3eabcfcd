/*
 * Slides the object left along x when triggered, then back right, then stops; Update runs the move
 * that moveState selects, and Triggered and ResetState set that state.
 */
using UnityEngine;

public class AnimateExtraLongSpike : MonoBehaviour {

	public float moveSpeedLeft;
	public float moveSpeedRight;
	enum MoveState
	{
		Rest,
		Left,
		Right,
	}
	MoveState moveState = MoveState.Rest;

	void Update () {
		if (moveState != MoveState.Rest) 
		{
			if (moveState == MoveState.Left) 
			{
				MoveLeft ();
			}
			else 
			{
				MoveRight ();
			}
		}
	}

	void MoveLeft()
	{
		transform.position -= new Vector3(moveSpeedLeft * Time.deltaTime, 0 ,0);
		if (transform.position.x < -3.89f) 
		{
			moveState = MoveState.Right;
		}
	}

	void MoveRight()
	{
		transform.position += new Vector3(moveSpeedRight*Time.deltaTime, 0 ,0);
		if (transform.position.x >= -0.728f) 
		{
			moveState = MoveState.Rest;
		}
	}

	public void Triggered()
	{
		if (moveState == MoveState.Rest) {
			moveState = MoveState.Left;
		}
		// Even mid-travel, x above -2.39 restarts the leftward move; below it, a rightward return
		// continues.
		if (transform.position.x > -2.39f) {
			moveState = MoveState.Left;
		} 
	}

	public void ResetState()
	{
		moveState = MoveState.Rest;
	}
}
