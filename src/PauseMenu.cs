/*
 * Toggles a pause state from the Player map's Pause action. Pausing stops time, shows the pause
 * panel, switches the InputManager to UI input, selects the first pause control and frees the
 * cursor. Unpausing reverses each of these and locks and hides the cursor. Home and Restart
 * unpause first, so the loaded scene starts with time scale 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PauseMenu : MonoBehaviour
{
    [Header("UI Panels & Focus")]
    public GameObject pauseMenuUI;
    public Selectable firstPauseSelectable;
    
    bool isPaused = false;

    void Update()
    {
        // Read through InputManager every frame, so toggling depends on this action still
        // reporting while the UI map is in use.
        if (InputManager.Instance.Actions.Player.Pause.triggered)
        {
            // Toggle pause
            if (isPaused) Unpause();
            else          DoPause();
        }
    }

    public void DoPause()
    {
        isPaused = true;
        // A time scale of 0 stops scaled time, including Time.deltaTime-driven movement and
        // WaitForSeconds coroutines, while Update keeps running.
        Time.timeScale = 0f;
        pauseMenuUI.SetActive(true);
        InputManager.Instance.SwitchToUI();
        // Clearing before setting makes the event system treat the first control as a new
        // selection.
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(firstPauseSelectable.gameObject);
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }

    public void Unpause()
    {
        isPaused = false;
        Time.timeScale = 1f;
        pauseMenuUI.SetActive(false);
        InputManager.Instance.SwitchToPlayer();
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Optional: call this from your ESC button’s OnClick
    public void Resume() => Unpause();
    public void Home()
    {   
        Unpause();
        // Loads the scene named "MainMenu", so a scene with that exact name must be in the build.
        SceneManager.LoadScene("MainMenu");
    }
    public void Restart() 
    {   
        Unpause();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
