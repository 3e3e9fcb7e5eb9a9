/*
 * Runs the login and signup forms over PhotonConnection and the UsersManager server component.
 * Login checks the fields, saves or clears the remembered user name, disables the button and adds
 * a "login" loading process. It then connects if needed and sends a LoginRequest that carries a
 * SHA-256 hash of the password and the build. A successful response closes this screen and opens
 * the lobby. Every failure goes through OnLoginFailed, which restores the button and shows a
 * popup. Signup sends a SignupRequest. If the server asks for an email code, the same request is
 * sent again with the code, and a fully verified response logs the new user in through the login
 * path.
 */
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using Photon;
using Photon.Pun;
using ServerApplication;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoginProcess : MonoBehaviour
{
	public LoginScreen screen;
	public InputField userName;
	public InputField password;
	public Button loginButton;
	public Toggle rememberMeToggle;
	public PopUp popup;
	public GameObject maintenancePanel;
	public Text maintenanceText;
	/// <summary>
	/// Stores 0 when the user wants to be remembered and 1 when not. Because PlayerPrefs.GetInt
	/// returns 0 for a missing key, a first launch starts with the toggle on.
	/// </summary>
	private string dontRemeberKey = "rmbrme";
	private string rememberUsernameKey = "rmbrun";
	private string rememberPasswordKey = "rmbrpw";
	private string deviceType = "Android";
	private string browserType = "Unity";
	private string encryptedPass;
	public static SFSObject lastLoginData;

	void OnEnable()
	{
		UserInfo.Init ();
		loginButton.onClick.AddListener (OnLoginButtonClick);
		rememberMeToggle.isOn = PlayerPrefs.GetInt (dontRemeberKey) == 0;
		if (rememberMeToggle.isOn)
		{
			userName.text = PlayerPrefs.GetString(rememberUsernameKey);
			// Login now deletes the password key, so this usually restores an empty string, which
			// is PlayerPrefs.GetString's default for a missing key.
			password.text = PlayerPrefs.GetString(rememberPasswordKey);
		}
		// Each listener added here is removed in OnDisable, so enabling the object again does not
		// register duplicate handlers.
		signupButton.onClick.AddListener (OnSignupButtonClick);
		verifyEmailButton.onClick.AddListener (OnVerifyEmailButtonClick);
		if (verifyEmailPanel)
			verifyEmailPanel.Deactivate ();
	}

	void OnDisable()
	{
		loginButton.onClick.RemoveListener (OnLoginButtonClick);
		signupButton.onClick.RemoveListener (OnSignupButtonClick);
		verifyEmailButton.onClick.RemoveListener (OnVerifyEmailButtonClick);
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
        
        // From here on, every failure path must reach OnLoginFailed, which removes "login" and
        // re-enables the button. The success path removes "login" but leaves the button disabled
        // because the screen closes.
        loginButton.interactable = false;
        screen.loadingIndicator.AddProccess("login", "HIDDEN");
		// When the client is already connected, the callback is called directly with success, so
		// both cases share one path.
		if (PhotonConnection.Connected)
			LoginOnPhotonConnect (true, string.Empty);
		else
			PhotonConnection.Connect (LoginOnPhotonConnect);
	}

	void LoginOnPhotonConnect (bool success, string msg)
	{
		if (success)
		{
			// The request object is not kept; its result comes back through OnLogin. The server
			// receives only the SHA-256 hash of the password, never the typed text.
			new AwaitedServerMessage<UsersStatics.Messages.LoginResponse> (
			    GameStatics.Components.UsersManager,
			    0,
			    new UsersStatics.Messages.LoginRequest
				{
					username = userName.text,
					pass = Crypton.ComputeSha256Hash (password.text),
					build = Application.version
				},
			    OnLogin);
		}
		else
		{
			OnLoginFailed (msg);
		}
	}

	void OnLogin(bool success, string msg, UsersStatics.Messages.LoginResponse res)
	{
		print ("OnLogin");
		// success reports whether the message exchange itself worked; res.success reports whether
		// the server accepted the credentials. On acceptance res.message carries the user name,
		// and on rejection it carries the error shown in the popup.
		if (success)
		{
			if (res.success)
			{
				UserInfo.username = res.message;
				Toast.Show (string.Format("Welcome, {0}!", UserInfo.username));
				screen.loadingIndicator.RemoveProccess("login");
				screen.CloseScreen();
				screen.lobbyScreen.OpenScreen();
			}
			else
			{
				OnLoginFailed (res.message);
			}
		}
		else
		{
			OnLoginFailed (msg);
		}
	}

	void OnConnect()
	{
		StartCoroutine (EncryptPass ());
	}

	/// <summary>
	/// Posts the password to the web service and treats an empty reply, or an empty pass_encript
	/// value, as "Auth Server Failure". Only a non-empty value goes on to RequestLogin.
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
		// Set before the request so that the welcome toast in OnLogin can show the typed name.
		UserInfo.username = userName.text;
		data.PutUtfString("userName", userName.text);
		data.PutUtfString("password", encryptedPass);
		data.PutUtfString ("ipAddress", CustomUtility.GetIPAddress ());
		data.PutUtfString ("deviceType", deviceType);
		data.PutUtfString ("browserType", browserType);
		// The version has to parse as an int; otherwise the failure popup is shown and no login is
		// sent.
		try
		{
			data.PutInt("version", int.Parse (Application.version));
		}
		catch 
		{
			OnLoginFailed ("App version is not valid, contact developers.");
			return;
		}
		// Static, so it keeps the most recent login payload after this component is gone.
		lastLoginData = data;
		SFS.Login(this.userName.text, this.encryptedPass, GameInfo.lobbyZone, data, OnLogin, OnLoginFailed);
	}

	/// <summary>
	/// The toast uses the name set in RequestLogin before the server's userName replaces it. The
	/// two-argument overload leaves the name unchanged.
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
	/// Shared failure path. It undoes the loading process and button state that OnLoginButtonClick
	/// set, and any later attempt starts from there.
	/// </summary>
	void OnLoginFailed(string error)
	{
		Debug.Log ("Login Failed. " + error);
        screen.loadingIndicator.RemoveProccess ("login");
		loginButton.interactable = true;
        screen.popup.Show("Login Failed!", error, "Ok", screen.popup.Hide);
	}

	#region Signup

	public InputField newUsernameField;
	public InputField emailField;
	public InputField newPassField;
	public InputField confirmPassField;
	public Toggle agreeTermsToggle;
	public Button signupButton;
	public Panel verifyEmailPanel;
	public InputField verifyEmailCodeField;
	public Button verifyEmailButton;

	/// <summary>
	/// The checks run in order, and the first failure shows its toast and stops. For example, a
	/// password of "abc12" has 5 characters and fails the at-least-6 check.
	/// </summary>
	void OnSignupButtonClick()
	{
		if (string.IsNullOrEmpty (newUsernameField.text)) 
		{
			Toast.Show ("Please enter a username");
			return;
		}
		if (string.IsNullOrEmpty (emailField.text) || !Validation.IsEmail(emailField.text))
		{
			Toast.Show ("Please enter a valid email");
			return;
		}
		if (string.IsNullOrEmpty (newPassField.text))
        {
            Toast.Show ("Please enter password");
			return;
        }
		if (newPassField.text.Length < 6)
        {
            Toast.Show ("Your password should have at least 6 characters");
			return;
        }
		if (string.IsNullOrEmpty (confirmPassField.text))
        {
            Toast.Show ("Please enter the password again to confirm");
			return;
        }
		if (!newPassField.text.Equals (confirmPassField.text))
        {
            Toast.Show ("Password did not match");
			return;
        }
		if (!agreeTermsToggle.isOn)
        {
            Toast.Show ("Click to Agree to our Terms & Conditions");
			return;
        }
		if (PhotonConnection.Connected)
			SignupOnPhotonConnect (true, string.Empty);
		else
			PhotonConnection.Connect (SignupOnPhotonConnect);
	}

	void SignupOnPhotonConnect (bool arg1, string arg2)
	{
		// Like login, the password is sent as a SHA-256 hash. An empty emailCode makes this the
		// first step, before email verification.
		new AwaitedServerMessage<UsersStatics.Messages.SignupResponse> (
			GameStatics.Components.UsersManager,
			0,
			new UsersStatics.Messages.SignupRequest{
				email = emailField.text,
                username = newUsernameField.text,
				pass = Crypton.ComputeSha256Hash (newPassField.text),
				emailCode = string.Empty,
				build = Application.version
			},
			OnSignupResponse);
		// Both are restored in OnSignupResponse.
		signupButton.interactable = false;
		LoadingIndicator.StaticInstance.AddProccess ("signup", "HIDDEN");
	}

	void OnSignupResponse (bool success, string message, UsersStatics.Messages.SignupResponse res)
	{
		LoadingIndicator.StaticInstance.RemoveProccess("signup");
		signupButton.interactable = true;
		// When the exchange worked, the server's res.msg is shown; otherwise the transport message
		// is shown.
		if (!success || !res.credentialsVerified) //error
		{
			Toast.Show (success ? res.msg : message);
			return;
		}
		// Credentials are accepted but the email is not yet verified, so the code panel opens. The
		// verify button then sends the same request again with the code.
		if (!res.emailVerified) //to require email code
		{
			verifyEmailPanel.Activate ();
			return;
		}

		// The new credentials go through the normal login path, including the remember-me
		// handling, before the signup form is cleared.
		userName.text = newUsernameField.text;
		password.text = newPassField.text;
		OnLoginButtonClick ();
		verifyEmailPanel.Deactivate ();
		newUsernameField.text = string.Empty;
		emailField.text = string.Empty;
		newPassField.text = string.Empty;
		confirmPassField.text = string.Empty;
		verifyEmailCodeField.text = string.Empty;
		agreeTermsToggle.isOn = false;

		signupButton.interactable = true;
        verifyEmailButton.interactable = true;
	}

	void OnVerifyEmailButtonClick()
	{
		if (string.IsNullOrEmpty (verifyEmailCodeField.text))
		{
			Toast.Show ("Please enter the code");
			return;
		}
		// For example, a five-character code such as "12345" is rejected here without contacting
		// the server.
		if (verifyEmailCodeField.text.Length < 6)
		{
			Toast.Show ("Verification code is at least 6 characters");
			return;
		}
		// The response goes to OnSignupResponse, so a verified reply logs in and clears the form.
		new AwaitedServerMessage<UsersStatics.Messages.SignupResponse> (
			GameStatics.Components.UsersManager,
			0,
			new UsersStatics.Messages.SignupRequest{
				email = emailField.text,
				username = newUsernameField.text,
				pass = Crypton.ComputeSha256Hash (newPassField.text),
				emailCode = verifyEmailCodeField.text,
				build = Application.version
			},
			OnSignupResponse);
		LoadingIndicator.StaticInstance.AddProccess ("signup", "HIDDEN");
	}

	#endregion
}
