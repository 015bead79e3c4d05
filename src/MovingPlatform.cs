/*
 * Moves a kinematic-style platform back and forth between two points by setting its Rigidbody2D
 * velocity each physics step. A player that collides with it becomes its child, so the player
 * rides along until contact ends.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    public Transform pointA;
    public Transform pointB;
    public float speed = 2f;
    private Vector3 targetPos;
    private Rigidbody2D rb;
    private Vector2 moveDirection;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Starts toward pointB. Both points are read as world positions when needed, so moving a
        // point later changes the path.
        targetPos = pointB.position;
        CalculateDirection();
    }

    void FixedUpdate()
    {
        // Move platform
        rb.linearVelocity = moveDirection * speed;
        
        // Flip direction when close to target
        if (Vector2.Distance(transform.position, targetPos) < 0.05f)
        {
            // Compares against pointA's current position, so the toggle depends on pointA having
            // stayed where it was when it was chosen.
            targetPos = (targetPos == pointA.position) ? pointB.position : pointA.position;
            CalculateDirection();
        }
    }

    void CalculateDirection()
    {
        // Recomputed only when the target switches, so the platform drives in a straight line
        // between turns.
        moveDirection = (targetPos - transform.position).normalized;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // Make player child of platform
            collision.transform.SetParent(transform);
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // Remove parent when leaving platform
            collision.transform.SetParent(null);
        }
    }
}
