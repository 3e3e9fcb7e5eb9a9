/*
 * Shows a notification text on its own object: an empty message hides it, and a message with
 * seconds above 0 hides itself after that time.
 */
using UnityEngine;
using UnityEngine.UI;

public class Notifier : MonoBehaviour
{
    public Text text;

    float remaining;

    void Update()
    {
        if (remaining > 0)
        {
            remaining -= Time.deltaTime;
            if (remaining <= 0)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void Notify(string message, float seconds)
    {
        remaining = 0;
        if (string.IsNullOrEmpty(message))
        {
            gameObject.SetActive(false);
            return;
        }
        text.text = message;
        remaining = seconds;
        gameObject.SetActive(true);
    }
}
