/*
 * Tracks the player's health and shows hits with an animator parameter, a sprite flash and a red
 * vignette that fades out over time. A hit drops health, sets the vignette to a fixed strength and
 * starts two coroutines. One flashes the sprite and the other blocks further damage for one
 * second. At zero health the current scene is reloaded through a SceneFader on the same object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using System.Collections;

public class PlayerHealth : MonoBehaviour
{
    private int currentHealth;
    [Header("Health Settings")]
    public int maxHealth = 5;

    [Header("Animator")]
    public Animator healthAnimator;

    [Header("Visual Feedback")]
    public float flashDuration = 0.1f;
    public int flashCount = 3;
    public float hitVignetteIntensity = 0.4f;
    public float fadeSpeed = 1f;
    public Volume postProcessVolume;

    private SpriteRenderer spriteRenderer;
    private bool isInvincible = false;

    /// <summary>
    /// Stays null when the volume profile has no Vignette. The vignette code then skips it, while
    /// damage and flashing still work.
    /// </summary>
    private Vignette vignette;

    // Trenutna vrijednost vinjete
    private float currentIntensity;
    void Start()
    {
        currentHealth = maxHealth;
        spriteRenderer = GetComponent<SpriteRenderer>();
        UpdateHealthAnimator();

        // Zadržavanje reference na Vignette efekt
        if (postProcessVolume.profile.TryGet(out vignette))
        {
            // Postavljanje početne intenzivnosti vinjete (bez vinjete na početku)
            currentIntensity = 0f;
            // Override also marks the parameter as active, so the profile's vignette is driven
            // from here.
            vignette.intensity.Override(currentIntensity);
        }       

        
    }

    public int getCurrentHealth()
    {
        return currentHealth;
    }

    void Update()
    {
        // Ako je zdravlje 0, igrač umire
        if (currentHealth <= 0)
        {
            Die();
        }

        // Postupno blijeđenje intenzivnosti vinjete nakon pogotka
        if (vignette != null && currentIntensity > 0f)
        {
            // Fades linearly, for example from 0.4 to 0 in 0.4 s with fadeSpeed 1.
            currentIntensity = Mathf.MoveTowards(currentIntensity, 0f, fadeSpeed * Time.deltaTime);
            vignette.intensity.Override(currentIntensity);  // Ažuriraj intenzitet vinjete
        }
    }

    public void TakeDamage(int damage)
    {
        // Hits during the invincibility window are ignored entirely, including the vignette.
        if (isInvincible) return;
        currentIntensity = hitVignetteIntensity;
        if (vignette != null) vignette.intensity.Override(currentIntensity);

        // Health may go below zero; the animator receives the raw value.
        currentHealth -= damage;
        Debug.Log("Player Health: " + currentHealth);
        UpdateHealthAnimator();
        if (currentHealth <= 0)
        {
            Die();
            return;
        }

        StartCoroutine(DamageFlash());
        // The two coroutines run side by side. With the defaults, the flash lasts 3 × 2 × 0.1 s =
        // 0.6 s and invincibility lasts 1 s.
        StartCoroutine(InvincibilityTimer(1f));
    }

    IEnumerator DamageFlash()
    {
        for (int i = 0; i < flashCount; i++)
        {
            // Each cycle shows half-transparent white and then opaque white, leaving the sprite
            // tinted white however it started.
            spriteRenderer.color = new Color(1, 1, 1, 0.5f);
            yield return new WaitForSeconds(flashDuration);
            spriteRenderer.color = Color.white;
            yield return new WaitForSeconds(flashDuration);
        }
    }

    IEnumerator InvincibilityTimer(float duration)
    {
        isInvincible = true;
        yield return new WaitForSeconds(duration);
        isInvincible = false;
    }

    void Die()
    {
        //Restart level
        string currentSceneName = SceneManager.GetActiveScene().name;
        // Reloads the current scene by name through the SceneFader component on this object, which
        // must be present.
        GetComponent<SceneFader>().FadeToScene(currentSceneName);

        
    }

    private void UpdateHealthAnimator()
    {
        // The health value is passed as a float parameter, so the animator's states depend on the
        // value and not on a trigger.
        healthAnimator.SetFloat("Health", currentHealth);
    }
}
