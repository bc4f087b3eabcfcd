using UnityEngine;

/// <summary>
/// The ball fired from the pong platform.
/// </summary>
public class PongBallScript : MonoBehaviour
{
    /// <summary>
    /// The ball turns dynamic and is pushed by the player's ball force.
    /// </summary>
    public void AddForceAndBegin()
    {
        PlayerManager player = GameManager.instance.playerManager;

        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        GetComponent<Rigidbody2D>().AddForce(new Vector2(player.ballForceX, player.ballForceY), ForceMode2D.Impulse);
    }
}
