/*
 * Where gifts sent to a seat's player appear; GameSeatRef gives it its seat.
 */
using UnityEngine;

public class GiftsParent : MonoBehaviour
{
    public GameSeat seat;
}
