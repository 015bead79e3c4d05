using UnityEngine;

/// <summary>
/// Deals damage to tagged enemies inside the trigger, but only while KatanaSwing reports an active
/// swing.
/// </summary>
public class KatanaDamage : MonoBehaviour
{
    public int damage = 10; // Damage per hit
    KatanaSwing katanaSwing;

    private EnemyHealth enemyHealth;

    void Start()
    {
        // Looked up on the same GameObject; without it no hit ever lands.
        katanaSwing = GetComponent<KatanaSwing>(); // Reference the KatanaSwing script
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy")) // Ensure the enemy has the tag "Enemy"
        {
            enemyHealth = collision.GetComponent<EnemyHealth>();
        }
        else return;
        if (katanaSwing != null && katanaSwing.isSwinging && enemyHealth != null && enemyHealth != null) // Ensure player is swinging
        {
            enemyHealth.TakeDamage(damage);            
        }
    }

    /// <summary>
    /// Runs every physics step while overlapping, so one swing deals damage repeatedly, once per
    /// step, not once per hit.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy")) // Ensure the enemy has the tag "Enemy"
        {
            enemyHealth = collision.GetComponent<EnemyHealth>();
        }
        else return;
        if (katanaSwing != null && katanaSwing.isSwinging && enemyHealth != null && enemyHealth != null) // Ensure player is swinging
        {
            enemyHealth.TakeDamage(damage);           
        }
    }


    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {            
            enemyHealth = null;
        }
    }
    
}
