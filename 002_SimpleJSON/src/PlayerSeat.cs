using UnityEngine;

/// <summary>
/// A seat of the table that can be tapped while picking a seat (its collider is on the glow layer).
/// </summary>
public class PlayerSeat : MonoBehaviour
{
    /// <summary>
    /// The seat number, 0 to 2, as the server knows it.
    /// </summary>
    public int Position;
}
