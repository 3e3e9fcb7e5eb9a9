/*
 * Shows the latest admin notification in the lobby. It listens for server extension responses only
 * while enabled and hides the banner whenever the message is empty.
 */
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using UnityEngine.UI;
using UnityEngine;

public class LobbyLiveMessage : MonoBehaviour
{
    public GameObject onMessageObject;
    public Text messageText;

    private void OnEnable()
    {
        SFS.ExtensionResponseReceived += SFS_ExtensionResponseReceived;
        // Starts with an empty message, so the banner stays hidden until a notification arrives.
        UpdateView(string.Empty);
    }

    private void OnDisable()
    {
        SFS.ExtensionResponseReceived -= SFS_ExtensionResponseReceived;
    }

    void SFS_ExtensionResponseReceived(string cmd, SFSObject dataObj, Room room)
    {
        // Other extension commands are ignored. Only the "message" string of an AdminNotification
        // is shown.
        if(cmd.Equals("AdminNotification"))
        {
            UpdateView(dataObj.GetUtfString("message"));
        }
    }

    void UpdateView(string message)
    {
        messageText.text = message;
        onMessageObject.SetActive(!string.IsNullOrEmpty(message));
    }
}
