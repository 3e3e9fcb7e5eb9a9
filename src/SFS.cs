/*
 * Wraps one SmartFox client behind static calls that take success and failure callbacks (either may
 * be null). Each call remembers its callbacks until the matching SmartFox event arrives. A hidden
 * helper object, created on first use and kept across scene loads, processes the client's events
 * every frame. The server address is the host and port settings below.
 */
using System;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;

/// <summary>
/// Each call first checks connection or login state and may answer at once. Otherwise it stores its
/// callbacks in static fields and sends the request. The handlers registered in the static
/// constructor copy the stored callbacks, clear the fields and then invoke them, so each stored
/// callback runs at most once. Only one pending call of each kind is kept: a second call of the
/// same kind before the answer replaces the first one's callbacks. Events reach the handlers when
/// the helper's Update calls ProcessEvents, once per frame.
/// </summary>
public class SFS : MonoBehaviour
{
    public static string host = "127.0.0.1";
    public static int port = 9933;

    public static SmartFox sfs = new SmartFox();
    public static bool connected { get { return sfs.IsConnected; } }
    public static Room lastJoinedRoom { get { return sfs.LastJoinedRoom; } }

    /// <summary>
    /// Raised for every extension response, including the ones CallExtension waits for.
    /// </summary>
    public static event Action<string, SFSObject, Room> ExtensionResponseReceived;

    static SFS instance;
    /// <summary>
    /// The last login's user name, password and parameters, which SwitchZone reuses to log in
    /// again.
    /// </summary>
    static string lastUserName;
    static string lastPassword;
    static SFSObject lastLoginParams;

    /// <summary>
    /// One stored callback slot per kind of call, filled by the call and emptied by the matching
    /// event handler.
    /// </summary>
    static Action onConnect;
    static Action<string> onConnectFail;
    static Action onDisconnect;
    static Action<SFSObject> onLogin;
    static Action<string> onLoginFail;
    static Action onLogout;
    static Action<Room> onJoin;
    static Action<string> onJoinFail;
    static Action onLeave;
    static Action<SFSObject, Room> onExtension;
    static Action<string> onExtensionFail;
    /// <summary>
    /// The command of the pending CallExtension; only a response carrying this command completes
    /// it.
    /// </summary>
    static string extensionCmd;

    // The wrapper's handlers are registered once, on the one client it keeps for the whole run.
    static SFS()
    {
        sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
        sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
        sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
        sfs.AddEventListener(SFSEvent.LOGOUT, OnLogout);
        sfs.AddEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
        sfs.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnRoomJoinError);
        sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    static void EnsureHelper()
    {
        // Unity's null check is also true after the helper has been destroyed.
        if (instance == null)
        {
            instance = new GameObject("SFSHelper").AddComponent<SFS>();
            // Keeping the helper across scene loads keeps events flowing while scenes change.
            DontDestroyOnLoad(instance.gameObject);
        }
    }

    void Update()
    {
        sfs.ProcessEvents();
    }

    #region calls

    public static void Connect(Action ok, Action<string> fail)
    {
        EnsureHelper();
        // Already connected: ok runs at once and fail is never used.
        if (sfs.IsConnected)
        {
            ok?.Invoke();
            return;
        }
        onConnect = ok;
        onConnectFail = fail;
        // The result arrives later as a CONNECTION event handled by OnConnection.
        sfs.Connect(host, port);
    }

    public static void Disconnect(Action done)
    {
        EnsureHelper();
        if (!sfs.IsConnected)
        {
            done?.Invoke();
            return;
        }
        onDisconnect = done;
        sfs.Disconnect();
    }

    public static void Login(string userName, string password, string zone, Action<SFSObject> ok, Action<string> fail)
    {
        Login(userName, password, zone, null, ok, fail);
    }

    public static void Login(string userName, string password, string zone, SFSObject parameters, Action<SFSObject> ok, Action<string> fail)
    {
        EnsureHelper();
        if (!sfs.IsConnected)
        {
            // This early failure happens before the credentials are stored, so the remembered ones
            // stay unchanged.
            fail?.Invoke("Not connected");
            return;
        }
        lastUserName = userName;
        lastPassword = password;
        lastLoginParams = parameters;
        onLogin = ok;
        onLoginFail = fail;
        sfs.Send(new LoginRequest(userName, password, zone, parameters));
    }

    public static void Logout(Action ok, Action<string> fail)
    {
        EnsureHelper();
        if (sfs.MySelf == null)
        {
            fail?.Invoke("Not logged in");
            return;
        }
        onLogout = ok;
        sfs.Send(new LogoutRequest());
    }

    /// <summary>
    /// Logs out, then logs in to the given zone with the last login's user name and password.
    /// </summary>
    public static void SwitchZone(string zone, Action ok, Action<string> fail)
    {
        EnsureHelper();
        if (lastUserName == null)
        {
            fail?.Invoke("Not logged in");
            return;
        }
        // The login's data is dropped so that ok takes no argument; the earlier login parameters
        // are sent again.
        Action login = () => Login(lastUserName, lastPassword, zone, lastLoginParams, data => ok?.Invoke(), fail);
        if (sfs.MySelf == null)
        {
            login();
        }
        else
        {
            // When logged in, the new login runs as Logout's ok callback, only after the server's
            // LOGOUT event arrives.
            Logout(login, fail);
        }
    }

    public static void JoinRoom(string roomName, string password, Action<Room> ok, Action<string> fail)
    {
        EnsureHelper();
        if (sfs.MySelf == null)
        {
            fail?.Invoke("Not logged in");
            return;
        }
        onJoin = ok;
        onJoinFail = fail;
        sfs.Send(new JoinRoomRequest(roomName, password));
    }

    public static void LeaveRoom(Room room, Action ok, Action<string> fail)
    {
        EnsureHelper();
        // Only the room last joined can be left, matched by Id.
        if (room == null || sfs.LastJoinedRoom == null || sfs.LastJoinedRoom.Id != room.Id)
        {
            fail?.Invoke("Not in that room");
            return;
        }
        onLeave = ok;
        sfs.Send(new LeaveRoomRequest(room));
    }

    public static void CallExtension(string cmd, SFSObject parameters, Action<SFSObject, Room> ok, Action<string> fail)
    {
        EnsureHelper();
        if (sfs.MySelf == null)
        {
            fail?.Invoke("Not logged in");
            return;
        }
        // A new call replaces any pending one; a response to the earlier command then only reaches
        // ExtensionResponseReceived.
        extensionCmd = cmd;
        onExtension = ok;
        onExtensionFail = fail;
        sfs.Send(new ExtensionRequest(cmd, parameters));
    }

    #endregion

    #region events

    static void OnConnection(BaseEvent evt)
    {
        // Copying and clearing before invoking lets a callback start a new Connect without its
        // fresh callbacks being wiped afterwards.
        Action ok = onConnect;
        Action<string> fail = onConnectFail;
        onConnect = null;
        onConnectFail = null;
        if ((bool)evt.Params["success"])
        {
            ok?.Invoke();
        }
        else
        {
            fail?.Invoke((string)evt.Params["errorMessage"]);
        }
    }

    /// <summary>
    /// On a lost connection, Disconnect's done runs first, then the pending login, join and
    /// extension failures, all with the same message. Pending logout and leave callbacks are
    /// cleared without being run.
    /// </summary>
    static void OnConnectionLost(BaseEvent evt)
    {
        Action done = onDisconnect;
        onDisconnect = null;
        // Calls still waiting for an answer will not get one.
        string error = "Connection lost: " + evt.Params["reason"];
        Action<string> loginFail = onLoginFail;
        Action<string> joinFail = onJoinFail;
        Action<string> extensionFail = onExtensionFail;
        onLogin = null;
        onLoginFail = null;
        onLogout = null;
        onJoin = null;
        onJoinFail = null;
        onLeave = null;
        onExtension = null;
        onExtensionFail = null;
        done?.Invoke();
        loginFail?.Invoke(error);
        joinFail?.Invoke(error);
        extensionFail?.Invoke(error);
    }

    static void OnLogin(BaseEvent evt)
    {
        Action<SFSObject> ok = onLogin;
        onLogin = null;
        // Success also clears the failure callback, so a later error event cannot run the old one.
        onLoginFail = null;
        ok?.Invoke((SFSObject)evt.Params["data"]);
    }

    static void OnLoginError(BaseEvent evt)
    {
        Action<string> fail = onLoginFail;
        onLogin = null;
        onLoginFail = null;
        fail?.Invoke((string)evt.Params["errorMessage"]);
    }

    static void OnLogout(BaseEvent evt)
    {
        Action ok = onLogout;
        onLogout = null;
        ok?.Invoke();
    }

    static void OnRoomJoin(BaseEvent evt)
    {
        Action<Room> ok = onJoin;
        onJoin = null;
        onJoinFail = null;
        ok?.Invoke((Room)evt.Params["room"]);
    }

    static void OnRoomJoinError(BaseEvent evt)
    {
        Action<string> fail = onJoinFail;
        onJoin = null;
        onJoinFail = null;
        fail?.Invoke((string)evt.Params["errorMessage"]);
    }

    static void OnUserExitRoom(BaseEvent evt)
    {
        // USER_EXIT_ROOM arrives for any user leaving a room; only this client's own exit
        // completes LeaveRoom.
        if (((User)evt.Params["user"]).IsItMe)
        {
            Action ok = onLeave;
            onLeave = null;
            ok?.Invoke();
        }
    }

    static void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params["cmd"];
        SFSObject data = (SFSObject)evt.Params["params"];
        Room room = (Room)evt.Params["room"];
        // Example: with CallExtension("bet") pending, a "deal" response skips this branch and only
        // raises the event. A later "bet" response completes the call first and then raises the
        // event too.
        if (cmd == extensionCmd)
        {
            Action<SFSObject, Room> ok = onExtension;
            extensionCmd = null;
            onExtension = null;
            onExtensionFail = null;
            ok?.Invoke(data, room);
        }
        ExtensionResponseReceived?.Invoke(cmd, data, room);
    }

    #endregion
}
