/*
 * A scene object that sets up the shared connection asset, services it every frame and caps the
 * frame rate at 120.
 */
using UnityEngine;

public class PhotonConnectionUpdater : MonoBehaviour
{
	public PhotonConnection connection;

	void OnEnable()
	{
		Application.targetFrameRate = 120;
		connection.Setup();
	}

	void Update()
	{
		connection.Update();
	}

	void OnApplicationQuit()
	{
		connection.OnApplicaitonQuit();
	}

}
