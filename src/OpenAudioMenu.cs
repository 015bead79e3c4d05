/*
 * Runs the audio settings panel. It swaps between it and the main menu panel and moves UI
 * selection to match. It keeps the global listener volume in sync with a slider and saves it in
 * PlayerPrefs under "musicVolume". Cancel input while the audio panel is active returns to the
 * main menu. On Start a missing saved volume defaults to 1, and the stored value is pushed to both
 * the slider and AudioListener.volume.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class OpenAudioMenu : MonoBehaviour
{
    public GameObject audioMenuUI;
    [SerializeField] public GameObject mainMenuUI;
    [SerializeField] private Slider VolumeSlider;
    [SerializeField] private Selectable firstAudioButton;
    public InputSystem_Actions.PlayerActions playerActions;
    public InputSystem_Actions.UIActions uiActions;

    public void OnEnable()
    {
        // Fetched in OnEnable, so the UI actions are ready before the first Update reads Cancel.
        uiActions = InputManager.Instance.Actions.UI;
    }
    public void OnDisable()
    {
        
    }

    public void Start()
    {
        if(!PlayerPrefs.HasKey("musicVolume"))
        {
            PlayerPrefs.SetFloat("musicVolume", 1);
        }
        Load();
    }


    public void Update()
    {
        if (uiActions.Cancel.triggered)
        {
            // Cancel is acted on only while the audio panel itself is active.
            if (audioMenuUI.activeSelf)
                Resume();
        }
    }

    public void Resume()
    {
        audioMenuUI.SetActive(false);
        mainMenuUI.SetActive(true);
        // Clears the selection when returning, leaving MenuNavigator to select the main panel's
        // first control on the next input.
        EventSystem.current.SetSelectedGameObject(null);
    }

    public void Pause()
    {
        mainMenuUI.SetActive(false);
        audioMenuUI.SetActive(true);
        // Selection is cleared first and then set, so the first audio control gets a fresh
        // selection even if it was already selected.
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current
            .SetSelectedGameObject(firstAudioButton.gameObject);
    }

    public void ChangeVolume()
    {
        // The slider's change callback: applies the volume and saves it.
        AudioListener.volume = VolumeSlider.value;
        Save();
    }

    private void Load()
    {
        float tempVolume = PlayerPrefs.GetFloat("musicVolume");
        // Setting slider.value may fire the slider's change callback, which would save the same
        // value again.
        VolumeSlider.value = tempVolume;
        AudioListener.volume = tempVolume;
    }
    
    public void Save()
    {
        PlayerPrefs.SetFloat("musicVolume", VolumeSlider.value);
    }
}
