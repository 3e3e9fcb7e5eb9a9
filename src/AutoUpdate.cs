/*
 * Checks a server for a newer Android build and, when one exists, downloads the package and asks
 * the user to install it. Check runs every time the app regains focus. It stops at once if an
 * earlier check found the app current, hands off to DownloadUpdate if a download was already
 * started, and otherwise starts the CheckVersion coroutine. CheckVersion compares the server's
 * integer app_version with the integer Application.version, and either offers the download or sets
 * upToDate. CheckDownload then polls the download manager once a second until the download
 * succeeds or fails, and reports the result through popups.
 */
using UnityEngine;
using UnityEngine.Networking;
using SimpleJSON;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Collections;

public class AutoUpdate : MonoBehaviour {

	/// <summary>
	/// Static, so every instance shares it; once a check sets it, Check returns early for the rest
	/// of the process.
	/// </summary>
	public static bool upToDate;
	public GameObject loader;
	public Text loaderText;
	public PopUp popup;
	public string fileUrl;
	public string fileName;

	/// <summary>
	/// Zero means no download has been started; GetDownloadStatus returns 0 for it, and any other
	/// value sends Check to DownloadUpdate instead of a new version check.
	/// </summary>
	long downloadId = 0;
	int downloadStatus = 0;
	bool checkingVersion;
	bool downloadingUpdate;

	void OnEnable()
	{
		loader.SetActive (false);
	}

	void OnApplicationFocus(bool focused)
	{
		if (focused)
		{
			Check ();
		}
	}

	public void Check()
	{
		if (upToDate)
		{
			loader.SetActive (false);
			return;
		}
		// If a download is already being polled, DownloadUpdate returns at once because of
		// downloadingUpdate.
		if (downloadId != 0)
		{
			DownloadUpdate ();
			return;
		}
		// Stays true while the request runs and while its popup waits; only the popup buttons
		// clear it, so focus events in between do not start a second request.
		if (checkingVersion)
			return;

		StartCoroutine (CheckVersion ());
	}

	IEnumerator CheckVersion()
	{
		checkingVersion = true;
		loaderText.text = "Checking for updates...";
		loader.SetActive (true);
		Dictionary<string, string> dict = new Dictionary<string, string> ();
		dict.Add ("device_type", "android");
		UnityWebRequest request = UnityWebRequest.Post (WebServices.baseUrl + "getversion", dict);
		print (WebServices.baseUrl + "getversion");
		yield return request.SendWebRequest ();
		loader.SetActive (false);
		loaderText.text = string.Empty;

		if (request.isNetworkError || request.isHttpError)
		{
			print (request.error);
			popup.Show ("Oops!", 
				"Connection to server failed.\nPlease check your connection or try again later.",
				"Retry",
				delegate
				{
					checkingVersion = false;
					Check ();
					popup.Hide ();
				});
		}
		else
		{
			print (request.downloadHandler.text);
			JSONNode node = JSON.Parse (request.downloadHandler.text);
			int newVersion = node ["app_version"].AsInt;
			// Application.version must be a plain integer, since int.Parse throws on a value such
			// as "1.2". For example, local 12 with server 13 offers the download, while local 13
			// with server 13 marks the app up to date.
			if (int.Parse(Application.version) < newVersion)
			{
				popup.Show ("Update Available!",
					"Please download the latest version to continue enjoying the best of the game!",
					"Download",
					delegate
					{
						checkingVersion = false;
						DownloadUpdate ();
						popup.Hide ();
					});
			}
			else
			{
				OnVersionVerified ();
			}
		}
	}

	void DownloadUpdate()
	{
		// This flag is cleared only by the Retry button after a failure, so once a download
		// succeeds, later calls do nothing.
		if (downloadingUpdate)
			return;
		
		downloadId = AndroidDownloadManager.StartDownload (fileUrl, fileName);
		StartCoroutine (CheckDownload ());
	}

	IEnumerator CheckDownload()
	{
		downloadingUpdate = true;
		loaderText.text = "Downloading...";
		loader.SetActive (true);
		while (true)
		{
			int downloadStatus = GetDownloadStatus ();
			// Status 2 means success and 3 means failure; 0 and 1 keep the loop waiting. On
			// success the file is opened straight away, and the popup's Install button opens it
			// again.
			if (downloadStatus == 2)
			{
				loaderText.text = string.Empty;
				popup.Show ("Download Complete!",
					"Please install to continue.",
					"Install",
					delegate
					{
						OpenFile ();
					});
				OpenFile ();
				yield break;
			}
			else if (downloadStatus == 3)
			{
				loaderText.text = string.Empty;
				popup.Show ("Download Failed!",
					"\nPlease Retry!",
					"Retry",
					delegate
					{
						downloadingUpdate = false;
						DownloadUpdate ();
						popup.Hide ();
					});
				yield break;
			}
			yield return new WaitForSeconds (1f);
		}
	}

	int GetDownloadStatus()
	{
		// The string is upper-cased and checked for SUCCESS before FAIL. For example, "successful"
		// gives 2, "failed" gives 3, and any other text gives 1.
		if (downloadId == 0)
			return 0;
		if (AndroidDownloadManager.GetStatus(downloadId).ToUpper().Contains("SUCCESS"))
			return 2;
		else if (AndroidDownloadManager.GetStatus(downloadId).ToUpper().Contains("FAIL"))
			return 3;
		else
			return 1;
	}

	void OpenFile()
	{
		AndroidDownloadManager.OpenFile (downloadId);
	}

	/// <summary>
	/// Once this sets upToDate, later focus events skip the version request.
	/// </summary>
	void OnVersionVerified()
	{
		loader.SetActive (false);
		upToDate = true;
	}
}
