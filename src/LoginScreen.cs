/*
 * Shows or hides the login UI according to PhotonConnection's state. It shows the splash screen
 * only the first time in a process. Opening the screen starts a connection unless the server is in
 * maintenance. While connecting, the OnConnectionElements controls are disabled and a "conn"
 * loading process is shown; success re-enables them, and failure offers a retry popup. Losing the
 * connection reopens the screen when no user name is set or the screen is closed.
 */
using Photon;
using Photon.Pun;
using ServerApplication;
using Sfs2X.Entities.Data;
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoginScreen : MonoBehaviour
{
	public GameObject screenParent;
	public bool open;
	public LobbyScreen lobbyScreen;
	public Selectable[] OnConnectionElements;
	public LoadingIndicator loadingIndicator;
	public GameObject splashScreen;
	/// <summary>
	/// Static, so the splash screen shows only on the first enable after the app starts, not on
	/// later scene loads.
	/// </summary>
	public static bool splashShown;
	public PopUp popup;

	void OnEnable()
	{
		if (splashShown)
			splashScreen.SetActive(false);
		else
		{
			splashScreen.SetActive(true);
			splashShown = true;
		}

		if (PhotonConnection.Connected)
			CloseScreen();
		else
			OpenScreen ();

		PhotonConnection.StatusChanged += PhotonConnection_StatusChanged;
	}

	void OnDisable()
	{
		PhotonConnection.StatusChanged -= PhotonConnection_StatusChanged;
	}

	void OnApplicationFocus(bool focus)
	{
		if (focus && open)
		{
			// Skips focus events in the first second after startup, when OnEnable has already
			// handled connecting.
			if (Time.realtimeSinceStartup > 1f && !PhotonConnection.Connected)
				ConnectToServer ();
		}
	}
    /// <summary>
    /// Set here and cleared only in OnPhotonConnect, so repeated focus or retry events start one
    /// connection attempt at a time.
    /// </summary>
    bool connecting;
	void ConnectToServer()
	{
		if (connecting)
			return;
		connecting = true;
		// Checked first so that a retry does not add a second "conn" entry.
		if (!loadingIndicator.pendingsKey.Contains("conn"))
			loadingIndicator.AddProccess("conn", "HIDDEN");
		for (int i = 0; i < OnConnectionElements.Length; i++)
		{
			OnConnectionElements[i].interactable = false;
		}
		if (!PhotonConnection.Connected)
			PhotonConnection.Connect (OnPhotonConnect);
		else
			OnPhotonConnect (true, string.Empty);
	}

	void OnPhotonConnect (bool arg1, string arg2)
	{
		connecting = false;
		if (arg1)
			OnConnectionSuccessful ();
		else
			OnConnectionFailed ("UNKNOWN");
	}

	void OnConnectionSuccessful()
	{
		loadingIndicator.RemoveProccess("conn");
		for (int i = 0; i < OnConnectionElements.Length; i++)
		{
			OnConnectionElements[i].interactable = true;
		}
	}

	void OnConnectionFailed(string error)
	{
		loadingIndicator.RemoveProccess("conn");
		popup.Show ("Oops!", 
			"Connection to server failed!\nPlease check your internet connection and try again.",
			"Retry",
			delegate
			{
				ConnectToServer ();
				popup.Hide ();
			});
	}

	void PhotonConnection_StatusChanged(bool connected)
	{
		if (!connected)
			OnConnectionLost ("UNKNOWN");
    }

	void OnConnectionLost(string cause)
	{
		// The screen opens only when no user name is set or the screen is closed. If the screen is
		// already open, OpenScreen only re-activates the parent, because open is already true.
		if (string.IsNullOrEmpty (UserInfo.username) || !open)
			OpenScreen ();
	}

	public void OpenScreen()
	{
		screenParent.SetActive (true);
		// Connection starts only on the closed-to-open change, so repeated calls do not reconnect.
		if (!open)
		{
			open = true;
			if (!ServerMaintenance.onMaintenance)
				ConnectToServer ();
		}
	}

	public void CloseScreen()
	{
		print ("CloseScreen");
		screenParent.SetActive (false);
		open = false;
    }
}
