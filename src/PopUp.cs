/*
 * A dialog with a title, a message and one button. The button runs the action given to Show, or
 * hides the popup when there is none.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopUp : MonoBehaviour
{
    public Text titleText;
    public Text messageText;
    public Text buttonText;
    public Button button;

    Action action;
    bool listening;

    public void Show(string title, string message, string buttonLabel, Action action = null)
    {
        if (!listening)
        {
            button.onClick.AddListener(OnButtonClick);
            listening = true;
        }
        titleText.text = title;
        messageText.text = message;
        buttonText.text = buttonLabel;
        this.action = action;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void OnButtonClick()
    {
        if (action != null)
        {
            action();
        }
        else
        {
            Hide();
        }
    }
}
