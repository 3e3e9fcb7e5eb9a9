/*
 * Forwards the table's notifications to the notifier while enabled, and hides the notifier each
 * time the component is enabled.
 */
using UnityEngine;

public class TableNotifier : MonoBehaviour
{
    public GameTable table;
    public Notifier notifier;

    private void OnEnable()
    {
        table.NewNotification += notifier.Notify;
        notifier.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        table.NewNotification -= notifier.Notify;
    }
}
