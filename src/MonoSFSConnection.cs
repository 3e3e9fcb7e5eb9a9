/*
 * Offers connect, login, zone switch and logout as parameterless calls that use the username and
 * zone fields set beforehand. The connected flag, set by the connect or login success callbacks,
 * decides whether quitting leaves the last room, logs out and disconnects.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

public class MonoSFSConnection : MonoBehaviour
{
    #region public fields

    public string username;
    public string zone;

    /// <summary>
    /// Dosconnect and Logout never clear this, so quitting after either still runs the cleanup
    /// calls.
    /// </summary>
    public bool connected;

    #endregion

    #region public methods

    public void Connect()
    {
        SFS.Connect(() =>
        {
            connected = true;
        }, null);
    }

    public void Dosconnect()
    {
        SFS.Disconnect(null);
    }

    public void Login()
    {
        // Logs in with an empty password.
        SFS.Login(username, string.Empty, zone, (SFSObject data) =>
        {
            connected = true;
        }, (System.Action<string>)null);
    }

    public void Logout()
    {
        SFS.Logout(null, null);
    }

    public void Switch()
    {
        SFS.SwitchZone(zone, (System.Action)null, (System.Action<string>)null);
    }

    #endregion

    #region unity monobehaviour

    void OnApplicationQuit()
    {
        if (connected)
        {
            // Undoes the session in reverse order of setup: room, then login, then connection.
            SFS.LeaveRoom(SFS.lastJoinedRoom, null, null);
            SFS.Logout(null, null);
            SFS.Disconnect(null);
        }
    }

    #endregion
}
