/*
 * Login form that authenticates through SFS instead of Photon messages. It keeps the same
 * remember-me handling: only the user name is saved, and any stored password is deleted. After the
 * fields are checked, it connects SFS if needed, then asks a web service for an encrypted form of
 * the password. It then logs in to GameInfo.lobbyZone with an SFSObject payload of name, encrypted
 * password, IP address, device, browser and integer version. Success fills UserInfo and opens the
 * lobby, and every failure ends in OnLoginFailed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;

public class LoginProcessPhoton : MonoBehaviour
{
	public LoginScreen screen;
	public InputField userName;
	public InputField password;
	public Button loginButton;
	public Toggle rememberMeToggle;
	public PopUp popup;
	public GameObject maintenancePanel;
	public Text maintenanceText;
	private string dontRemeberKey = "rmbrme";
	private string rememberUsernameKey = "rmbrun";
	private string rememberPasswordKey = "rmbrpw";
	private string deviceType = "Android";
	private string browserType = "Unity";
	private string encryptedPass;
	public static SFSObject lastLoginData;

	void OnEnable()
	{
		loginButton.onClick.AddListener (OnLoginButtonClick);
		// A missing key reads as 0, so the toggle starts on for a first launch.
		rememberMeToggle.isOn = PlayerPrefs.GetInt (dontRemeberKey) == 0;
		if (rememberMeToggle.isOn)
        {
            userName.text = PlayerPrefs.GetString(rememberUsernameKey);
            password.text = PlayerPrefs.GetString(rememberPasswordKey);
        }
	}

	void OnDisable()
	{
		loginButton.onClick.RemoveListener (OnLoginButtonClick);
	}

	public void OnLoginButtonClick()
	{
        if (string.IsNullOrEmpty(userName.text))
        {
            Toast.Show("Enter username");
			return;
        }
        if (string.IsNullOrEmpty(password.text))
        {
            Toast.Show("Enter password");
			return;
        }
        if (rememberMeToggle.isOn)
		{
			PlayerPrefs.SetInt (dontRemeberKey, 0);
			PlayerPrefs.SetString(rememberUsernameKey, userName.text);
			// Only the user name is remembered; a password kept by an older build is removed.
			PlayerPrefs.DeleteKey(rememberPasswordKey);
		}
		else
		{
			PlayerPrefs.SetInt (dontRemeberKey, 1);
			PlayerPrefs.DeleteKey (rememberUsernameKey);
			PlayerPrefs.DeleteKey (rememberPasswordKey);
		}
        
        loginButton.interactable = false;
        screen.loadingIndicator.AddProccess("login", "HIDDEN");
		// SFS.Connect calls OnConnect on success and OnLoginFailed on error, and an existing
		// connection goes straight to OnConnect. Every path therefore continues to EncryptPass or
		// ends in failure.
		if (!SFS.connected)
			 SFS.Connect(OnConnect, OnLoginFailed);
		else
			OnConnect ();
	}

	void OnConnect()
	{
		StartCoroutine (EncryptPass ());
	}

	/// <summary>
	/// If the reply is empty or lacks a pass_encript value, encryptedPass stays empty and the login
	/// stops with "Auth Server Failure".
	/// </summary>
	IEnumerator EncryptPass()
	{
		WWWForm form = new WWWForm ();
		form.AddField ("password", password.text);
		WWW passReq = new WWW (WebServices.baseUrl + WebServices.passEncrypt, form);
		yield return passReq;
		Logs.Add.Info ("auth res received");
		if (string.IsNullOrEmpty (passReq.text))
		{
			encryptedPass = string.Empty;
		}
		else
		{
			SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse (passReq.text);
			encryptedPass = node ["pass_encript"].Value;
		}
		if (string.IsNullOrEmpty(encryptedPass))
		{
			OnLoginFailed("Auth Server Failure");
		}
		else
		{
			RequestLogin();
		}
	}

	void RequestLogin()
	{
		SFSObject data = new SFSObject ();
		UserInfo.username = userName.text;
		data.PutUtfString("userName", userName.text);
		data.PutUtfString("password", encryptedPass);
		data.PutUtfString ("ipAddress", CustomUtility.GetIPAddress ());
		data.PutUtfString ("deviceType", deviceType);
		data.PutUtfString ("browserType", browserType);
		// int.Parse throws for a version such as "1.2"; the catch turns that into a failure popup,
		// and no login is sent.
		try
		{
			data.PutInt("version", int.Parse (Application.version));
		}
		catch 
		{
			OnLoginFailed ("App version is not valid, contact developers.");
			return;
		}
		// Static, so it keeps the last payload sent after this component is gone.
		lastLoginData = data;
		SFS.Login(this.userName.text, this.encryptedPass, GameInfo.lobbyZone, data, OnLogin, OnLoginFailed);
	}

	/// <summary>
	/// The toast shows the typed name set in RequestLogin; after it, the name is replaced by the
	/// server's userName.
	/// </summary>
	void OnLogin (SFSObject dataObject)
	{
        screen.loadingIndicator.RemoveProccess("login");
		Toast.Show (string.Format ("Welcome, {0}!", UserInfo.username));
        screen.CloseScreen();
        UserInfo.username = dataObject.GetUtfString("userName");
		UserInfo.userId = dataObject.GetInt("userId");
		UserInfo.balance = dataObject.GetDouble("currentBalance");
		UserInfo.level = dataObject.GetInt("currentLevel");
		UserInfo.avatarId = dataObject.GetUtfString("userAvtar");
		screen.lobbyScreen.OpenScreen();
	}

	/// <summary>
	/// This overload leaves UserInfo.username as typed and fills the other fields from the same
	/// keys.
	/// </summary>
	void OnLogin (SFSObject dataObject, Room room)
	{
        screen.loadingIndicator.RemoveProccess("login");
		Toast.Show (string.Format ("Welcome, {0}!", UserInfo.username));
        screen.CloseScreen();
        UserInfo.userId = dataObject.GetInt("userId");
		UserInfo.balance = dataObject.GetDouble("currentBalance");
        UserInfo.level = dataObject.GetInt("currentLevel");
        UserInfo.avatarId = dataObject.GetUtfString("userAvtar");
        screen.lobbyScreen.OpenScreen();
	}

	/// <summary>
	/// Clears the "login" process and re-enables the button that OnLoginButtonClick disabled.
	/// </summary>
	void OnLoginFailed(string error)
	{
        screen.loadingIndicator.RemoveProccess ("login");
		loginButton.interactable = true;
        screen.popup.Show("Login Failed!", error, "Ok", screen.popup.Hide);
	}
}
