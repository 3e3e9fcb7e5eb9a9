/*
 * While enabled, routes the seat's notifications to notifier.Notify, and it hides the notifier's
 * object each time it is enabled.
 */
using UnityEngine;

public class SeatNotifier : MonoBehaviour
{
    public GameSeat seat;
    public Notifier notifier;

    void OnEnable()
    {
        seat.NewNotification += notifier.Notify;
        notifier.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        seat.NewNotification -= notifier.Notify;
    }
}
