/*
 * Manages the player's profile. It fills the avatar toggles from a sprite collection, marks the
 * user's current avatar, and sends avatar and password edits to the users manager as awaited
 * server messages. Profile sync and avatar edits each register a hidden loading process under
 * their own key, which the matching response handler removes before showing a toast. Logout tears
 * down both server connections and clears the cached user info.
 */
using System;
using static UsersStatics.Messages;
using ServerApplication;
using UnityEngine;
using UnityEngine.UI;

public class ProfileMenu : MonoBehaviour
{
    public LoadingIndicator loadingIndicator;

    public Action LoggedOut;

    public SpriteCollection avatarCollection;

    [Header("Avatar Popup")]
    public Toggle[] avatarToggles;

    [Header("Password Popup")]
    public InputField oldPassword;
    public InputField newPassword;
    public InputField confirmPassword;
    public Button changePasswordBtn;

    public Panel changePasswordPanel;
    string oldPassEncrypted = string.Empty;
    string newPassEncrypted = string.Empty;

    private void OnEnable()
    {
        changePasswordBtn.onClick.AddListener(ChangePassword);

        for (int i = 0; i < avatarToggles.Length; i++)
        {
            if (avatarToggles[i])
            {
                // Child index 1 of each toggle holds the avatar image. Toggle i shows sprite i, so
                // the array order must match the collection order.
                avatarToggles[i]
                    .transform.GetChild(1)
                    .GetComponent<Image>().sprite = avatarCollection.GetSpriteByIndex(i);
            }
        }

        UpdateUIElements();
    }

    private void OnDisable()
    {
        changePasswordBtn.onClick.RemoveListener(ChangePassword);
    }

    public void UpdateUIElements()
    {
        for (int i = 0; i < avatarToggles.Length; i++)
        {
            if (avatarToggles[i])
            {
                // Only the toggle whose index equals the parsed avatar id is turned on; an id
                // outside the array leaves every toggle off.
                avatarToggles[i].isOn = (i == UserInfo.avatarIdParsed);
            }
        }
    }

    public void SyncProfile()
    {
        // The returned handle is not used afterwards; the result arrives through
        // OnProfileDetailsResponse.
        AwaitedServerMessage<ProfileUpdate> res =
            new AwaitedServerMessage<ProfileUpdate>(
                GameStatics.Components.UsersManager,
                0,
                new ProfileDetailsRequest()
                {
                    username = UserInfo.username
                },
                OnProfileDetailsResponse
            );

        loadingIndicator.AddProccess("pro_sync", LoadingIndicator.Visibility.HIDDEN);
    }

    void OnProfileDetailsResponse(bool b, string s, ProfileUpdate msg)
    {
        loadingIndicator.RemoveProccess("pro_sync");
        if (b)
        {
            // Refreshes the toggles through a zero-delay Delayed.Action instead of calling
            // UpdateUIElements directly inside the callback.
            new Delayed.Action(UpdateUIElements, 0f);
        }
        else
        {
            Toast.Show("Profile sync failed!");
        }
    }

    public void UpdateProfile()
    {
        int selectedAvatarId = -1;

        for (int i = 0; i < avatarToggles.Length; i++)
        {
            // Takes the first toggle that is on; if none is on, the id stays -1.
            if (avatarToggles[i].isOn)
            {
                selectedAvatarId = i;
                break;
            }
        }

        if (selectedAvatarId == -1)
        {
            Toast.Show("Select an avatar first");
            return;
        }

        // Compares as strings, so avatar 3 matches a stored id of "3". No request is sent when the
        // avatar has not changed.
        if (selectedAvatarId.ToString().Equals(UserInfo.avatarId))
        {
            return;
        }

        EditProfileRequest req = new EditProfileRequest();
        req.newAvatar = selectedAvatarId.ToString();

        new AwaitedServerMessage<EditProfileResponse>(
                GameStatics.Components.UsersManager,
                0,
                req,
                OnEditAvatarResponse
            );

        loadingIndicator.AddProccess("pro_edit", LoadingIndicator.Visibility.HIDDEN);
    }

    void OnEditAvatarResponse(bool success, string msg, EditProfileResponse res)
    {
        loadingIndicator.RemoveProccess("pro_edit");
        // The transport result and the server's own success flag must both be true.
        if (success && res.success)
        {
            Toast.Show("Avatar updated!");
        }
        else
        {
            Toast.Show("Avatar update failed!");
        }
    }

    public void ChangePassword()
    {
        // Checks run in order and stop at the first failure, so only one toast is shown per
        // attempt.
        if (string.IsNullOrEmpty(oldPassword.text))
        {
            Toast.Show("Enter Old Password");
            return;
        }

        if (string.IsNullOrEmpty(newPassword.text))
        {
            Toast.Show("Enter New Password");
            return;
        }

        if (string.IsNullOrEmpty(confirmPassword.text))
        {
            Toast.Show("Enter Confirm Password");
            return;
        }

        if (!newPassword.text.Equals(confirmPassword.text))
        {
            Toast.Show("New and Confirm Passwords do not match");
            return;
        }


        EditProfileRequest req = new EditProfileRequest();
        // Only SHA-256 hashes from Crypton are sent, never the typed passwords.
        req.oldPass = Crypton.ComputeSha256Hash(oldPassword.text);
        req.newPass = Crypton.ComputeSha256Hash(newPassword.text);

        new AwaitedServerMessage<EditProfileResponse>(
            GameStatics.Components.UsersManager,
            0,
            req,
            OnEditPasswordResponse
        );
    }

    void OnEditPasswordResponse(bool success, string msg, EditProfileResponse res)
    {
        // Removes a "pass" process and re-enables the change button before the result is checked.
        loadingIndicator.RemoveProccess("pass");
        changePasswordBtn.interactable = true;
        if (success && res.success)
        {
            Toast.Show("Password updated!");
            changePasswordPanel.Deactivate();
        }
        else
        {
            // Shows the server's message when a response object exists; otherwise shows the
            // transport error text.
            Toast.Show(res != null ? res.message : msg);
        }
    }

    public void Logout()
    {
        // Disconnects Photon and clears the user info, then logs out of and disconnects the SFS
        // client.
        PhotonConnection.Disconnect();
        UserInfo.Reset();
        SFS.Logout(null, null);
        SFS.Disconnect(null);
    }
}
