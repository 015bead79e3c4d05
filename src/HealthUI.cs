/*
 * Shows health as a row of images: the first currentHealth images stay opaque and the rest are
 * faded, changing only each image's alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthUI : MonoBehaviour
{
    public RawImage[] healthImages;

    public void UpdateHealthUI(int currentHealth)
    {
        for (int i = 0; i < healthImages.Length; i++)
        {
            Color imageColor = healthImages[i].color;

            // For example, health 3 with five images leaves indexes 0–2 at alpha 1 and indexes 3–4
            // at 0.3; zero or negative health fades all of them.
            if (i < currentHealth)
            {
                // Full health: Fully visible
                imageColor.a = 1f;
            }
            else
            {
                // Lost health: Fade out
                imageColor.a = 0.3f;
            }

            healthImages[i].color = imageColor;
        }
    }
}
