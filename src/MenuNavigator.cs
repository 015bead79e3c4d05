/*
 * Drives menu navigation with the InputManager's UI actions whenever the main, pause or audio
 * panel is active. If nothing is selected, the first navigate, submit or cancel input selects the
 * first selectable of the active panel. After that, horizontal input moves a selected slider, and
 * submit clicks a selected button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class MenuNavigator : MonoBehaviour
{
    [Header("Paneli")]
    [Tooltip("Glavni menu (u MainMenu sceni)")]
    [SerializeField] private GameObject mainMenuPanel;

    [Tooltip("Pause menu (u level scenama)")]
    [SerializeField] private GameObject pauseMenuPanel;

    [Tooltip("Audio menu (može biti child pause ili main)")]
    [SerializeField] private GameObject audioMenuPanel;

    [Header("Prve selekcije")]
    [SerializeField] private Selectable firstMainSelectable;
    [SerializeField] private Selectable firstPauseSelectable;
    [SerializeField] private Selectable firstAudioSelectable;

    private bool upHeld;
    private bool downHeld;
    private bool lastPauseState;
    private bool leftHeld;
    private bool rightHeld;
    public InputSystem_Actions.UIActions uiActions;

    public void OnDisable()
    {
    }
    void Start()
    {
        // Set in Start, so Update relies on Start having run before any panel is active.
        uiActions = InputManager.Instance.Actions.UI;
    }
    void OnEnable()
    {
        if (mainMenuPanel != null && mainMenuPanel.activeInHierarchy)
        {
            // Preselects the first main-menu control only if the main panel is already active when
            // this component is enabled.
            EventSystem.current
                .SetSelectedGameObject(firstMainSelectable.gameObject);
        }
    }

    void Update()
    {
        // only when one of our menus is open
        if (!(mainMenuPanel   != null && mainMenuPanel.activeInHierarchy)
        && !(pauseMenuPanel   != null && pauseMenuPanel.activeInHierarchy)
        && !(audioMenuPanel   != null && audioMenuPanel.activeInHierarchy))
            return;

        var eventSystem = EventSystem.current;
        var current     = eventSystem.currentSelectedGameObject;

        if (current == null)
        {
            // Any stick deflection over 0.5 on either axis, or a triggered navigate, submit or
            // cancel, counts as an attempt to use the menu.
            bool navigatingUI =
                Mathf.Abs(uiActions.Navigate.ReadValue<Vector2>().y) > 0.5f ||
                Mathf.Abs(uiActions.Navigate.ReadValue<Vector2>().x) > 0.5f ||
                uiActions.Navigate.triggered ||
                uiActions.Submit.triggered  ||
                uiActions.Cancel.triggered;

            if (navigatingUI)
            {
                // set default on whatever panel is active
                if (mainMenuPanel   != null && mainMenuPanel.activeInHierarchy)
                    eventSystem.SetSelectedGameObject(firstMainSelectable.gameObject);
                else if (pauseMenuPanel != null && pauseMenuPanel.activeInHierarchy)
                    eventSystem.SetSelectedGameObject(firstPauseSelectable.gameObject);
                else if (audioMenuPanel != null && audioMenuPanel.activeInHierarchy)
                    eventSystem.SetSelectedGameObject(firstAudioSelectable.gameObject);

                // now grab the freshly-selected object
                current = eventSystem.currentSelectedGameObject;
                // if that is still null, just bail to avoid further errors
                if (current == null) 
                    return;
            }
        }

        try
        {
            // only if it’s non-null and has the right component
            if (current == null || current.GetComponent<Selectable>() == null)
                return;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Error accessing Selectable component: {ex.Message}");
            return;
        }
        


        // While a slider is selected, submit presses are not handled here, because the button
        // branch is an else-if.
        if (current.GetComponent<Slider>() != null)
        {
            float hs = uiActions.Navigate.ReadValue<Vector2>().x;
            if (Mathf.Abs(hs) > .5f)
            {
                var slider = current.GetComponent<Slider>();
                // Changes the value by 5 units per second at full deflection, clamped to the
                // slider's range. Example: at 60 fps with x = 1, each frame adds about 0.083.
                slider.value = Mathf.Clamp(
                    slider.value + hs * 5 * Time.deltaTime,
                    slider.minValue, slider.maxValue
                );
            }
        }

        else if (uiActions.Submit.triggered)
        {
            var btn = current.GetComponent<Button>();
            // Invokes the button's onClick directly, skipping the Button's own interactable check.
            if (btn != null && btn.gameObject.activeInHierarchy)
                btn.onClick.Invoke();
        }
        else if (uiActions.Cancel.triggered)
        {
        }
    }
}
