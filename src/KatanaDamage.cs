using System.Collections.Generic;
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
    private readonly HashSet<EnemyHealth> hitThisSwing = new HashSet<EnemyHealth>(); // Each enemy takes one hit a swing

    void Start()
    {
        // Looked up on the same GameObject; without it no hit ever lands.
        katanaSwing = GetComponent<KatanaSwing>(); // Reference the KatanaSwing script
    }

    void Update()
    {
        if (katanaSwing != null && !katanaSwing.isSwinging) hitThisSwing.Clear();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy")) // Ensure the enemy has the tag "Enemy"
        {
            enemyHealth = collision.GetComponent<EnemyHealth>();
        }
        else return;
        if (katanaSwing != null && katanaSwing.isSwinging && enemyHealth != null && hitThisSwing.Add(enemyHealth)) // Ensure player is swinging
        {
            enemyHealth.TakeDamage(damage);            
        }
    }

    /// <summary>
    /// Runs every physics step while overlapping, so an enemy already inside when the swing starts
    /// is hit too, once a swing.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy")) // Ensure the enemy has the tag "Enemy"
        {
            enemyHealth = collision.GetComponent<EnemyHealth>();
        }
        else return;
        if (katanaSwing != null && katanaSwing.isSwinging && enemyHealth != null && hitThisSwing.Add(enemyHealth)) // Ensure player is swinging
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
