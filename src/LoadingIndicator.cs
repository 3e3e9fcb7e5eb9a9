/*
 * Shown while any process key is pending. Each key carries a message; the latest pending
 * message is displayed, unless it is HIDDEN, which shows the indicator without text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps an ordered list of pending process keys and one message per key. Every add or remove calls
/// Refresh, which shows the indicator while any key is pending and displays the message of the most
/// recently added key. A key that is still pending keeps the spinner visible, whatever other keys
/// are removed.
/// </summary>
public class LoadingIndicator : MonoBehaviour
{
    public enum Visibility
    {
        HIDDEN
    }

    static LoadingIndicator instance;

    public static LoadingIndicator StaticInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<LoadingIndicator>();
            }
            return instance;
        }
    }

    public GameObject indicator;
    public Text messageText;
    public List<string> pendingsKey = new List<string>();

    Dictionary<string, string> messages = new Dictionary<string, string>();

    void Awake()
    {
        instance = this;
        Refresh();
    }

    public void AddProccess(string key, Visibility visibility)
    {
        AddProccess(key, visibility.ToString());
    }

    public void AddProccess(string key, string message)
    {
        // Removing before adding keeps each key in the list only once and moves a re-added key to
        // the end, so its message becomes the one shown.
        pendingsKey.Remove(key);
        pendingsKey.Add(key);
        // HIDDEN is stored as an empty message, so the spinner shows with no text.
        messages[key] = message == Visibility.HIDDEN.ToString() ? string.Empty : message;
        Refresh();
    }

    public void RemoveProccess(string key)
    {
        pendingsKey.Remove(key);
        messages.Remove(key);
        Refresh();
    }

    void Refresh()
    {
        indicator.SetActive(pendingsKey.Count > 0);
        // Example: with A added, then B, B's message shows; removing B shows A's again; removing A
        // hides the indicator.
        messageText.text = pendingsKey.Count > 0 ? messages[pendingsKey[pendingsKey.Count - 1]] : string.Empty;
    }
}
