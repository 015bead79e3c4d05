/*
 * Lets the player pick up a katana by pressing Interact while inside this object's trigger. The
 * static hasKatana flag it sets is what KatanaSwing checks before attacking. In the scene named
 * "Level 1" the pickup starts unclaimed, and any other scene starts with the katana owned and this
 * object hidden. Pickup plays the player's pickup animation, hides this object, and raises the
 * katana holder. It then moves the holder's children up to the holder's parent, destroys the
 * holder, and updates the objective text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;


/*
    Pickup Katana
*/
public class PickupKatana : MonoBehaviour
{
    /// <summary>
    /// Static, so the value outlives this object and is shared with every script that reads it;
    /// Start resets it for each scene.
    /// </summary>
    public static bool hasKatana = false;
    private bool isInRange = false;
    private Animator playerAnimator;
    public ChangeObjective changeObjective;

    public InputSystem_Actions.PlayerActions playerActions;
    private System.Action<InputAction.CallbackContext> interactHandler;
    public void OnEnable()
    {
        playerActions = InputManager.Instance.Actions.Player;
        // Kept in a field so OnDisable can remove the same delegate instance it added.
        interactHandler = ctx => Pickup();
        playerActions.Interact.performed += interactHandler;
    }

    public void OnDisable()
    {
        playerActions.Interact.performed -= interactHandler;
    }

    void Start()
    {
        // Requires an object tagged "Player" with an Animator, or this line throws.
        playerAnimator = GameObject.FindWithTag("Player").GetComponent<Animator>();

        // Only the exact scene name "Level 1" starts without the katana.
        if (SceneManager.GetActiveScene().name == "Level 1")
        {
            hasKatana = false;
        }
        else
        {
            hasKatana = true;
        }

        if (hasKatana)
        {
            PickupNotOnLevel();
        }
    }

    void Update()
    {
    }

    void Pickup()
    {
        // Interact anywhere else is ignored; range is tracked by the trigger enter and exit
        // handlers below.
        if (!isInRange) return;
        hasKatana = true;
        // Trigger the pickup animation
        

        playerAnimator.SetTrigger("Pickup");

        // Deactivate the katana object
        gameObject.SetActive(false);

        // Debug log for clarity
        Debug.Log("Player picked up the katana!");


        // Find the "KatanaAnimatorObj" GameObject
        GameObject katanaAnimObj = GameObject.FindGameObjectWithTag("KatanaAnimatorObj");


        if (katanaAnimObj != null)
        {
            // Move katana up 200 pixels
            katanaAnimObj.transform.position = new Vector3(
                katanaAnimObj.transform.position.x,
                katanaAnimObj.transform.position.y + (200f * PlayerMovement.katanaWasMoved),
                katanaAnimObj.transform.position.z
            );
            PlayerMovement.katanaWasMoved = 0;

            // Save the current parent
            Transform originalParent = katanaAnimObj.transform.parent;

            // Collect all children to move up
            var children = new System.Collections.Generic.List<Transform>();
            // Children go into a list first, because reparenting while iterating the transform
            // would change the set being iterated.
            foreach (Transform child in katanaAnimObj.transform)
                children.Add(child);

            // Reparent all children to the original parent
            foreach (var child in children)
                child.SetParent(originalParent, true);

            // Destroy the animator object
            Object.Destroy(katanaAnimObj);

            Debug.Log("Katana moved up 200 pixels for Level 1.");
        }
        else
        {
            Debug.LogWarning("Katana GameObject not found in the scene.");
        }
        // Runs whether or not the holder was found.
        changeObjective.setText("Explore...");
    }

    void PickupNotOnLevel()
    {
        hasKatana = true;
        gameObject.SetActive(false);
        Debug.Log("Katana is already picked up.");
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            isInRange = true;
            Debug.Log("Player is near the katana. Press F to pick it up.");
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            isInRange = false;
            Debug.Log("Player left the katana's range.");
        }
    }
}
