/*
 * Drives the lobby's connection state. Opening the screen disables connection-dependent controls,
 * registers a hidden loading process and connects; once connected, it re-enables the controls and
 * syncs the profile and VIP boots. A failed connect offers a retry popup, and a lost connection
 * while the lobby is open resets the user and closes the screen. Without a username, the lobby
 * closes and hands over to the login screen.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class LobbyScreen : MonoBehaviour
{
    public GameObject screenParent;
    public bool open;
    public LoginScreen loginScreen;
    public Selectable[] OnConnectionElements;
    public LoadingIndicator loadingIndicator;
    public ProfileMenu profileMenu;
    public TableMenu tableMenu;
    public VipGamesMenu vipTablesMenu;
    public PopUp popUp;

    private void OnEnable()
    {
        // Opens only when Photon is already connected and a username is set; otherwise the screen
        // closes.
        if (PhotonConnection.Connected && !string.IsNullOrEmpty(UserInfo.username))
        {
            OpenScreen();
        }
        else
        {
            CloseScreen();
        }

        PhotonConnection.StatusChanged += PhotonConnection_StatusChanged;
    }

    private void OnDisable()
    {
        PhotonConnection.StatusChanged -= PhotonConnection_StatusChanged;
    }

    void ConnectToServer()
    {
        // Guards against adding the same "conn" process twice when ConnectToServer runs again
        // after a connect callback or a retry.
        if (!loadingIndicator.pendingsKey.Contains("conn"))
        {
            loadingIndicator.AddProccess("conn", LoadingIndicator.Visibility.HIDDEN);
        }

        foreach (var selectable in OnConnectionElements)
        {
            if (selectable)
            {
                selectable.interactable = false;
            }
        }


        if (!string.IsNullOrEmpty(UserInfo.username))
        {
            if (!PhotonConnection.Connected)
            {
                // On success the method calls itself again, and that second pass takes the
                // already-connected branch when Connected reports true.
                PhotonConnection.Connect(
                    (bool b, string s) =>
                    {
                        if (b)
                        {
                            ConnectToServer();
                        }
                        else
                        {
                            OnConnectionFailed(s);
                        }
                    }
                    );
            }
            else
            {
                OnConnectionSuccessful();
            }
        }
        else
        {
            // With no username the lobby cannot connect, so control passes to the login screen.
            CloseScreen();
            loginScreen.OpenScreen();
        }
    }

    void OnLogin(SFSObject data)
    {
        ConnectToServer();
    }

    void OnJoinRoom(Sfs2X.Entities.Room room)
    {
        ConnectToServer();
    }

    void OnConnectionSuccessful()
    {
        loadingIndicator.RemoveProccess("conn");
        foreach (var selectable in OnConnectionElements)
        {
            if (selectable)
            {
                selectable.interactable = true;
            }
        }

        profileMenu.SyncProfile();
        if (vipTablesMenu)
        {
            vipTablesMenu.GetBoots();
        }
    }

    void OnConnectionFailed(string error)
    {
        OnConnectionFailed(error, null);
    }

    void OnConnectionFailed(string error, SFSObject dataObject)
    {
        loadingIndicator.RemoveProccess("conn");

            // Retry reruns the whole sequence from ConnectToServer. The controls stay
            // non-interactable until a connection succeeds.
            popUp.Show("Oops!", "Connection to server failed!", "Retry", ConnectToServer);
    }

    void PhotonConnection_StatusChanged(bool obj)
    {
        // Only a change to disconnected is handled; a change to connected is ignored here.
        if (!obj)
        {
            OnConnectionLost("Unknown");
        }
    }

    void OnConnectionLost(string cause)
    {
        // Does nothing while the lobby is closed, so a drop at that time leaves the user info
        // untouched.
        if (open)
        {
            UserInfo.Reset();
            CloseScreen();
        }
    }

    public void OpenScreen()
    {
        screenParent.SetActive(true);
        // The screen is marked open before connecting, so a drop reported during the attempt is
        // handled by OnConnectionLost.
        open = true;
        ConnectToServer();

        profileMenu.UpdateUIElements();
    }

    public void CloseScreen()
    {
        screenParent.SetActive(false);
        open = false;
    }
}
