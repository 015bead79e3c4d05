/*
 * Holds two input action maps, Player with five actions and UI with three, created with the
 * wrapper and kept for its life. The Player and UI properties build a new struct on each read that
 * only points back at the wrapper. Every copy therefore reaches the same maps and actions, and
 * enabling or disabling through any of them changes the shared map.
 */
using UnityEngine.InputSystem;

/// <summary>
/// Wrapper for the InputSystem_Actions asset, in the shape that the Input System generates: the
/// Player map (Move, Attack, Dash, Interact, Pause) and the UI map (Navigate, Submit, Cancel).
/// </summary>
public class InputSystem_Actions
{
    private readonly InputActionMap m_Player = new InputActionMap("Player");
    private readonly InputAction m_Player_Move;
    private readonly InputAction m_Player_Attack;
    private readonly InputAction m_Player_Dash;
    private readonly InputAction m_Player_Interact;
    private readonly InputAction m_Player_Pause;
    private readonly InputActionMap m_UI = new InputActionMap("UI");
    private readonly InputAction m_UI_Navigate;
    private readonly InputAction m_UI_Submit;
    private readonly InputAction m_UI_Cancel;

    public InputSystem_Actions()
    {
        // These names are what Host.Perform and Host.Release must be given, since those find
        // actions by name across all maps.
        m_Player_Move = m_Player.AddAction("Move");
        m_Player_Attack = m_Player.AddAction("Attack");
        m_Player_Dash = m_Player.AddAction("Dash");
        m_Player_Interact = m_Player.AddAction("Interact");
        m_Player_Pause = m_Player.AddAction("Pause");
        m_UI_Navigate = m_UI.AddAction("Navigate");
        m_UI_Submit = m_UI.AddAction("Submit");
        m_UI_Cancel = m_UI.AddAction("Cancel");
    }

    public PlayerActions Player => new PlayerActions(this);
    public UIActions UI => new UIActions(this);

    public struct PlayerActions
    {
        private InputSystem_Actions m_Wrapper;
        public PlayerActions(InputSystem_Actions wrapper) { m_Wrapper = wrapper; }
        public InputAction Move => m_Wrapper.m_Player_Move;
        public InputAction Attack => m_Wrapper.m_Player_Attack;
        public InputAction Dash => m_Wrapper.m_Player_Dash;
        public InputAction Interact => m_Wrapper.m_Player_Interact;
        public InputAction Pause => m_Wrapper.m_Player_Pause;
        /// <summary>
        /// Enables or disables the whole map, so every Player action turns on or off together.
        /// </summary>
        public void Enable() { m_Wrapper.m_Player.Enable(); }
        public void Disable() { m_Wrapper.m_Player.Disable(); }
    }

    public struct UIActions
    {
        private InputSystem_Actions m_Wrapper;
        public UIActions(InputSystem_Actions wrapper) { m_Wrapper = wrapper; }
        public InputAction Navigate => m_Wrapper.m_UI_Navigate;
        public InputAction Submit => m_Wrapper.m_UI_Submit;
        public InputAction Cancel => m_Wrapper.m_UI_Cancel;
        public void Enable() { m_Wrapper.m_UI.Enable(); }
        public void Disable() { m_Wrapper.m_UI.Disable(); }
    }
}
