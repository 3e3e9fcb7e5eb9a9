/*
 * Holds a realtime server's address, port and protocol as an editable asset. It hands back an
 * "address:port" string through a callback. The address comes either from the stored ip or from
 * the text a web lookup returns.
 */
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

[CreateAssetMenu(menuName = "PhotonServerConfig", fileName = "PhotonServerConfig", order = 99)]
public class PhotonServerConfig : ScriptableObject
{
    public string getIpUrl;
    public string ip;
    public int port;
    public string application;
    public ConnectionProtocol protocol;

    public void GetConnectionString(System.Action<string> callback)
    {
        // With no lookup URL, the stored ip and port are joined directly.
        if (string.IsNullOrEmpty(getIpUrl))
        {
            StaticCoroutine.Start(ReturnIp(callback));
        }
        else
        {
            StaticCoroutine.Start(GetIp(callback));
        }
    }

    IEnumerator ReturnIp(System.Action<string> callback)
    {
        // Waiting one frame makes the callback run later, as in the lookup branch.
        yield return null;
        callback.Invoke(ip + ":" + port);
    }

    IEnumerator GetIp(System.Action<string> callback)
    {
        WWW req = new WWW(getIpUrl);

        yield return req;

        if (string.IsNullOrEmpty(req.error))
        {
            // The response body is used verbatim as the host, and the stored ip is ignored.
            callback.Invoke(req.text + ":" + port);
        }
        else
        {
            // On failure callers still get a call but with an empty string, so they must check for
            // it.
            callback.Invoke(string.Empty);
            Debug.Log("db fail");
        }
    }
}
