/*
 * Where chat messages of a seat's player appear; GameSeatRef gives it its seat.
 */
using UnityEngine;

public class ChatMsgReceiver : MonoBehaviour
{
    public GameSeat seat;
}
