using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Fades a full-screen image to opaque over fadeDuration seconds of game time, then loads a scene.
/// </summary>
public class SceneFader : MonoBehaviour
{
    public Image fadeImage;
    public float fadeDuration = 1f;
    private bool isFading = false;

    public void FadeToScene(string sceneName)
    {
        // A fade already running is not started again.
        if (isFading) return;
        StartCoroutine(FadeOut(sceneName));
    }

    IEnumerator FadeOut(string sceneName)
    {
        isFading = true;
        Color color = fadeImage.color;
        for (float t = 0f; t < fadeDuration; t += Time.deltaTime)
        {
            color.a = t / fadeDuration;
            fadeImage.color = color;
            yield return null;
        }
        color.a = 1f;
        fadeImage.color = color;
        SceneManager.LoadScene(sceneName);
    }
}
