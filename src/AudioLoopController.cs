/*
 * Keeps one assigned AudioSource playing on loop or stops it. Both methods log an error and do
 * nothing if the source is unassigned, and each checks isPlaying first, so repeated calls neither
 * restart nor re-stop the clip.
 */
using UnityEngine;

public class AudioLoopController : MonoBehaviour
{
    public AudioSource audioSource;

    // Method to start playing the audio on loop
    public void PlaySoundWithLoop()
    {
        if (audioSource == null)
        {
            Debug.LogError("AudioSource is not assigned in the Inspector!");
            return;
        }

        // Loop is set even when the clip is already playing, so a one-shot playback becomes a loop
        // without restarting.
        audioSource.loop = true;

        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }

    // Method to stop the audio
    public void StopSound()
    {
        if (audioSource == null)
        {
            Debug.LogError("AudioSource is not assigned in the Inspector!");
            return;
        }

        audioSource.loop = false;
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }
    }
}
