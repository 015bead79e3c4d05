/*
 * Swings the player's katana by rotating this transform toward a target angle and then back to its
 * rest rotation, driven from Update. Attack, dash and move input arrive as callbacks from
 * InputManager's Player actions. Move input sets which side a swing goes to. Attack only swings
 * once the static PickupKatana.hasKatana flag is set. isSwinging and swingingBack form the swing
 * state, which the animator reads each frame and which other scripts can read.
 */
using UnityEngine;
using UnityEngine.InputSystem;

/*
    Player's katana script
*/

public class KatanaSwing : MonoBehaviour
{
    [Header("Postavke zamaha")]
    public float swingAngle = 45f;            // Puna amplituda zamaha u stupnjevima
    public float swingSpeed = 300f;           // Brzina rotacije (stupnjevi u sekundi)
    public AudioSource katanaSound;
    public Animator katanaAnimator;

    /// <summary>
    /// Rest rotation captured in Awake. Every swing returns to it, and both swing targets are
    /// offsets from it.
    /// </summary>
    private Quaternion originalRotation;
    private Quaternion targetRotation;
    public bool isSwinging = false;
    public bool swingingBack = false;
    /// <summary>
    /// Also gates new swings: during the return, StartSwing is refused until this reaches 0.7.
    /// </summary>
    private float returnProgress = 0f;  // 0 – povratak nije započeo, 1 – povratak je završen

    // Umjesto iz localScale.x, koristit ćemo zadnju zabilježenu horizontalnu ulaznu vrijednost.
    // Inicijalizacija na 1 (pretpostavka da je igrač okrenut desno)
    private float lastRememberedInput = 1f;

    // Flag to indicate whether the player is currently in a Dash
    public bool currentlyDashing = false;

    // Whether the dash should swing upward (true) or downward (false)
    private bool dashUpward = false;

    private InputSystem_Actions.PlayerActions playerActions;
    void Awake()
    {
        // The rest rotation is whatever the transform holds at Awake, so swing angles are relative
        // to the pose set in the scene.
        originalRotation = transform.localRotation;
        // Početni cilj: zamah udesno (pretpostavka)
        targetRotation = originalRotation * Quaternion.Euler(0, 0, -swingAngle);
    }

    void OnEnable()
    {
        playerActions = InputManager.Instance.Actions.Player;
        playerActions.Enable();
        Debug.Log("[KatanaSwing] OnEnable – Attack enabled: " + playerActions.Attack.enabled);
        // OnDisable removes these same four method handlers, so subscriptions do not pile up
        // across enable/disable cycles.
        playerActions.Attack.performed += OnAttack;
        playerActions.Dash.performed += OnDash;
        playerActions.Move.performed += OnMove;
        playerActions.Move.canceled += OnMoveCanceled;
    }

    void OnDisable()
    {
        playerActions.Attack.performed -= OnAttack;
        playerActions.Dash.performed -= OnDash;
        playerActions.Move.performed -= OnMove;
        playerActions.Move.canceled -= OnMoveCanceled;
        playerActions.Disable();
    }


    void OnMove(InputAction.CallbackContext ctx)
    {
        Vector2 v = ctx.ReadValue<Vector2>();
        // Stick values within 0.1 of zero are ignored, so a small drift does not flip the facing.
        if (Mathf.Abs(v.x) > 0.1f) 
            lastRememberedInput = v.x;
    }

    void OnMoveCanceled(InputAction.CallbackContext ctx)
    {
        // Reduces the stored value to its sign on release; 0 counts as facing right (+1).
        lastRememberedInput = lastRememberedInput >= 0f ? +1f : -1f;
    }

    void OnAttack(InputAction.CallbackContext ctx)
    {
        Debug.Log("[KatanaSwing] OnAttack callback: " + PickupKatana.hasKatana);
        if (!PickupKatana.hasKatana) return;
        StartSwing();
    }

    void OnDash(InputAction.CallbackContext ctx)
    {
        Debug.Log("[KatanaSwing] OnDash callback");
        currentlyDashing = true;
        // A dash always requests a downward swing.
        dashUpward = false;
        SetDashState(currentlyDashing, dashUpward);
    }

    void StartSwing()
    {
        // Rejected while swinging out, or while returning with less than 70% of the return done.
        // Example: with 9 of 45 degrees still left, progress is 0.8, so a new swing may start from
        // the current angle.
        if (isSwinging || (swingingBack && returnProgress < 0.7f)) return;
        isSwinging = true;
        swingingBack = false;

        // Use the last remembered input to decide swing direction:
        // For KatanaAnimatorObj, set in Inspector: Default = rotated right; SwingLeft = rotated left.
        float swingTowards = (lastRememberedInput > 0f) ? -swingAngle : swingAngle;
        targetRotation = originalRotation * Quaternion.Euler(0, 0, swingTowards);

        katanaSound.Play();
    }

    void Update()
    {
        if (isSwinging)
        {
            // Moves at most swingSpeed·deltaTime degrees per frame. At 300°/s a 45° swing takes
            // about 0.15 s each way.
            transform.localRotation = Quaternion.RotateTowards(
                transform.localRotation, targetRotation, swingSpeed * Time.deltaTime
            );
            // A tolerance of 0.1° ends the outward phase and starts the return, with progress
            // reset to 0.
            if (Quaternion.Angle(transform.localRotation, targetRotation) < 0.1f)
            {
                isSwinging = false;
                swingingBack = true;
                returnProgress = 0f;
            }
        }
        else if (swingingBack)
        {
            transform.localRotation = Quaternion.RotateTowards(
                transform.localRotation, originalRotation, swingSpeed * Time.deltaTime
            );
            float totalAngle = Quaternion.Angle(targetRotation, originalRotation);
            float remainingAngle = Quaternion.Angle(transform.localRotation, originalRotation);
            // Fraction of the return done. It is 1 minus the remaining angle divided by the full
            // swing angle.
            returnProgress = 1f - (remainingAngle / totalAngle);
            if (Quaternion.Angle(transform.localRotation, originalRotation) < 0.1f)
            {
                swingingBack = false;
            }
        }
        katanaAnimator.SetBool("isSwinging", isSwinging);
        // The left-swing flag is true only during the outward phase while facing left or centred.
        katanaAnimator.SetBool("isSwingingLeft", lastRememberedInput <= 0f && isSwinging);
    }

    public void SetDashState(bool dashing, bool upward)
    {
        currentlyDashing = dashing;
        dashUpward = upward;

        // StartSwing sets targetRotation again from lastRememberedInput whenever it goes ahead.
        // The dash-chosen angle therefore stays only when StartSwing returns early.
        float swingTowards = (dashUpward == false) ? -swingAngle : swingAngle;
        targetRotation = originalRotation * Quaternion.Euler(0, 0, swingTowards);

        StartSwing();
    }
}
