/*
 * Each time it is enabled, records its own transform as the seat's seatTransform.
 */
using UnityEngine;

public class SeatTransform : MonoBehaviour
{
    public GameSeat seat;

    void OnEnable()
    {
        seat.seatTransform = transform;
    }
}
