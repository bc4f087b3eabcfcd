/*
 * Adds extra gravity to a Rigidbody2D each physics step. While falling it adds (fallMultiplier -
 * 1) times gravity, and while rising with the jump button released it adds (jumpModifier - 1)
 * times gravity. So a fallMultiplier of 2.5 makes falls act at 2.5 times gravity, and releasing
 * jump early cuts the jump short.
 */
using UnityEngine;

public class JumpModifier : MonoBehaviour {

	Rigidbody2D rb;
	public float fallMultiplier;
	public float jumpModifier;
	public PlayerManager playerManager;

	// Use this for initialization
	void Awake () {

		rb = GetComponent<Rigidbody2D>();
		playerManager = GetComponent<PlayerManager>();
	}
	
	// Update is called once per frame
	void FixedUpdate () {

		if(rb.velocity.y < 0)
			rb.velocity += Vector2.up * Physics2D.gravity.y * (fallMultiplier-1) * Time.deltaTime;
		else if(rb.velocity.y > 0 && !playerManager.jumpButtonPressed)
			rb.velocity += Vector2.up * Physics2D.gravity.y * (jumpModifier-1) * Time.deltaTime;
	}

	void Update()
	{
		
	}
}
