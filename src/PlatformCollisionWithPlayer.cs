using UnityEngine;

/// <summary>
/// Carries the player with this object by parenting while they touch it, the same way
/// MovingPlatform does.
/// </summary>
public class PlatformCollisionWithPlayer : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
        // Check if colliding object is the player
        if (collision.gameObject.CompareTag("Player"))
        {
            // Make platform the parent of player
            collision.transform.SetParent(transform);
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        // Check if colliding object is the player
        if (collision.gameObject.CompareTag("Player"))
        {
            // Remove platform as parent of player
            collision.transform.SetParent(null);
        }
    }
}
