using UnityEngine;

/// <summary>
/// One in each scene, woken before the other scripts: creates the input actions with both maps on
/// and switches between the Player and UI maps.
/// </summary>
[DefaultExecutionOrder(-100)]
public class InputManager : MonoBehaviour
{
    public static InputManager Instance { get; private set; }
    public InputSystem_Actions Actions { get; private set; }

    void Awake()
    {
        Instance = this;
        Actions = new InputSystem_Actions();
        Actions.Player.Enable();
        Actions.UI.Enable();
    }

    public void SwitchToUI()
    {
        Actions.Player.Disable();
        Actions.UI.Enable();
    }

    public void SwitchToPlayer()
    {
        Actions.UI.Disable();
        Actions.Player.Enable();
    }
}
