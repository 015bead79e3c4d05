/*
 * Toggles global audio pause and keeps that choice in PlayerPrefs under "muted" as 0 or 1. The
 * same state sets which of two icons is visible. On Start the stored value is loaded, with a
 * default of 0, and applied.
 */
using UnityEngine;
using UnityEngine.UI;

public class MuteUnmuteAudio : MonoBehaviour
{
    [SerializeField] private Image soundOnIcon;
    [SerializeField] private Image soundOffIcon;

    private bool muted = false;

    private void Start()
    {
        if(!PlayerPrefs.HasKey("muted"))
        {
            PlayerPrefs.SetInt("muted", 0);
        }
        Load();
        UpdateButtonIcon();
        // AudioListener.pause halts every AudioSource in the scene, not only music.
        AudioListener.pause = muted;
    }

    public void OnButtonPress()
    {
        // Each press flips the state, applies it, saves it, and then refreshes the icons.
        muted = !muted;
        AudioListener.pause = muted;
        Save();
        UpdateButtonIcon();
    }

    private void UpdateButtonIcon()
    {
        soundOnIcon.enabled = !muted;
        soundOffIcon.enabled = muted;
    }

    private void Load()
    {
        // Any stored value other than 1 reads as unmuted.
        muted = PlayerPrefs.GetInt("muted") == 1;
    }

    private void Save()
    {
        PlayerPrefs.SetInt("muted", muted ? 1 : 0);
    }
}
