using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    /// <summary>
    /// 1 while the held katana still sits 200 lower than the player's hand; PickupKatana lifts it
    /// by 200 times this and zeroes it.
    /// </summary>
    public static int katanaWasMoved = 1;
}
