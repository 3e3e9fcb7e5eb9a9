// Stands in for the SmartFox server: runs in this process, registered at "host:port", and serves the
// SmartFox clients that connect there (login, rooms, the VIPBoots extension, admin notifications).
using System;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Requests;

public class SmartFoxServerStandIn
{
    static readonly Dictionary<string, SmartFoxServerStandIn> running = new Dictionary<string, SmartFoxServerStandIn>();

    // Settings: the VIPBoots extension's answer, and what a new user starts with.
    public float[] vipBoots = { 1000, 5000, 10000, 50000 };
    public bool[] vipBootsActive = { true, true, true, true };
    public double startBalance = 10000;
    public int startLevel = 1;
    public string startAvatar = "0";

    readonly string address;
    readonly object sync = new object();
    readonly List<Session> sessions = new List<Session>();
    readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    readonly Dictionary<string, ServerRoom> rooms = new Dictionary<string, ServerRoom>();
    int nextUserId = 1;
    int nextRoomId = 1;

    SmartFoxServerStandIn(string address)
    {
        this.address = address;
    }

    public static SmartFoxServerStandIn Start(string host, int port)
    {
        SmartFoxServerStandIn server = new SmartFoxServerStandIn(Address(host, port));
        lock (running)
        {
            if (running.ContainsKey(server.address))
            {
                throw new InvalidOperationException("A SmartFox server already runs at " + server.address);
            }
            running[server.address] = server;
        }
        Console.WriteLine("[sfs] server started at " + server.address);
        return server;
    }

    // Unregisters the server and drops every connection.
    public void Stop()
    {
        lock (running)
        {
            running.Remove(address);
        }
        lock (sync)
        {
            foreach (Session session in sessions.ToArray())
            {
                Drop(session, "unknown");
            }
        }
        Console.WriteLine("[sfs] server stopped at " + address);
    }

    // Sends the "AdminNotification" extension response to every logged-in client.
    public void Notify(string text)
    {
        lock (sync)
        {
            Console.WriteLine("[sfs] AdminNotification message=" + text);
            foreach (Session session in sessions)
            {
                if (session.account != null)
                {
                    SFSObject data = new SFSObject();
                    data.PutUtfString("message", text);
                    ExtensionResponse(session, "AdminNotification", data);
                }
            }
        }
    }

    internal static Session Open(string host, int port, SmartFox client)
    {
        SmartFoxServerStandIn server;
        lock (running)
        {
            running.TryGetValue(Address(host, port), out server);
        }
        if (server == null)
        {
            return null;
        }
        lock (server.sync)
        {
            Session session = new Session(server, client);
            server.sessions.Add(session);
            Console.WriteLine("[sfs] connect");
            Send(session, SFSEvent.CONNECTION, "success", true);
            return session;
        }
    }

    static string Address(string host, int port)
    {
        return (host == "localhost" ? "127.0.0.1" : host) + ":" + port;
    }

    static void Send(Session to, string type, params object[] keysAndValues)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        for (int i = 0; i < keysAndValues.Length; i += 2)
        {
            parameters[(string)keysAndValues[i]] = keysAndValues[i + 1];
        }
        to.client.Deliver(new SFSEvent(type, parameters));
    }

    static void ExtensionResponse(Session to, string cmd, SFSObject data)
    {
        Send(to, SFSEvent.EXTENSION_RESPONSE, "cmd", cmd, "params", SFSObjectCopier.Copy(data), "room", null);
    }

    void Drop(Session session, string reason)
    {
        LeaveRoom(session);
        session.account = null;
        session.Closed = true;
        sessions.Remove(session);
        Send(session, SFSEvent.CONNECTION_LOST, "reason", reason);
    }

    void Handle(Session session, IRequest request)
    {
        string who = session.account == null ? "(guest)" : session.account.name;
        switch (request)
        {
            case LoginRequest r:
                Console.WriteLine("[sfs] " + who + " LoginRequest user=" + r.UserName + " zone=" + r.ZoneName
                    + " params=" + (r.Params == null ? "none" : SFSObjectCopier.Copy(r.Params).GetDump()));
                Login(session, r);
                break;
            case LogoutRequest _:
                Console.WriteLine("[sfs] " + who + " LogoutRequest");
                if (session.account != null)
                {
                    LeaveRoom(session);
                    session.account = null;
                    Send(session, SFSEvent.LOGOUT, "zone", session.zone);
                }
                break;
            case JoinRoomRequest r:
                Console.WriteLine("[sfs] " + who + " JoinRoomRequest room=" + r.RoomName);
                JoinRoom(session, r.RoomName);
                break;
            case LeaveRoomRequest r:
                Console.WriteLine("[sfs] " + who + " LeaveRoomRequest room=" + (r.Room == null ? "(last joined)" : r.Room.Name));
                if (session.room != null && (r.Room == null || r.Room.Id == session.room.id))
                {
                    LeaveRoom(session);
                }
                break;
            case CreateRoomRequest r:
                Console.WriteLine("[sfs] " + who + " CreateRoomRequest room=" + r.Settings.Name + " maxUsers=" + r.Settings.MaxUsers + " group=" + r.Settings.GroupId);
                CreateRoom(session, r.Settings);
                break;
            case ExtensionRequest r:
                Console.WriteLine("[sfs] " + who + " ExtensionRequest cmd=" + r.Cmd
                    + " params=" + (r.Params == null ? "none" : SFSObjectCopier.Copy(r.Params).GetDump()));
                Extension(session, r.Cmd);
                break;
        }
    }

    void Login(Session session, LoginRequest r)
    {
        if (session.account != null)
        {
            Send(session, SFSEvent.LOGIN_ERROR, "errorMessage", "Already logged in as " + session.account.name);
            return;
        }
        string name = string.IsNullOrEmpty(r.UserName) ? "Guest#" + nextUserId : r.UserName;
        string password = r.Password ?? string.Empty;
        Account account;
        if (!accounts.TryGetValue(name, out account))
        {
            account = new Account { id = nextUserId++, name = name, password = password, balance = startBalance, level = startLevel, avatar = startAvatar };
            accounts[name] = account;
        }
        else if (account.password != password)
        {
            Send(session, SFSEvent.LOGIN_ERROR, "errorMessage", "Wrong password for user " + name);
            return;
        }
        // Nothing stops a second session from logging in with a name already in use, so two
        // sessions can share one Account; a real SmartFox server refuses or replaces such a
        // duplicate login.
        session.account = account;
        session.zone = r.ZoneName;
        SFSObject data = new SFSObject();
        data.PutUtfString("userName", account.name);
        data.PutInt("userId", account.id);
        data.PutDouble("currentBalance", account.balance);
        data.PutInt("currentLevel", account.level);
        data.PutUtfString("userAvtar", account.avatar);
        // The LOGIN event carries no room list, so rooms created before this login are never
        // announced to the client, whereas a real SmartFox server sends the rooms of the zone's
        // default groups with the login.
        Send(session, SFSEvent.LOGIN, "user", new User(account.id, account.name, true), "zone", r.ZoneName, "data", data);
    }

    void JoinRoom(Session session, string roomName)
    {
        ServerRoom room;
        if (session.account == null)
        {
            Send(session, SFSEvent.ROOM_JOIN_ERROR, "errorMessage", "Not logged in");
        }
        else if (roomName == null || !rooms.TryGetValue(roomName, out room))
        {
            Send(session, SFSEvent.ROOM_JOIN_ERROR, "errorMessage", "Room '" + roomName + "' does not exist");
        }
        else if (session.room == room)
        {
            Send(session, SFSEvent.ROOM_JOIN_ERROR, "errorMessage", "Already joined in Room '" + roomName + "'");
        }
        else if (room.users.Count >= room.maxUsers)
        {
            Send(session, SFSEvent.ROOM_JOIN_ERROR, "errorMessage", "Room '" + roomName + "' is full");
        }
        else
        {
            LeaveRoom(session);
            room.users.Add(session);
            session.room = room;
            Send(session, SFSEvent.ROOM_JOIN, "room", room.View());
        }
    }

    void LeaveRoom(Session session)
    {
        ServerRoom room = session.room;
        if (room == null)
        {
            return;
        }
        // The room stays registered after its last user leaves; a real SmartFox server by default
        // removes an empty user-created room once its creator has gone.
        room.users.Remove(session);
        session.room = null;
        foreach (Session other in room.users.ToArray())
        {
            Send(other, SFSEvent.USER_EXIT_ROOM, "user", new User(session.account.id, session.account.name, false), "room", room.View());
        }
        Send(session, SFSEvent.USER_EXIT_ROOM, "user", new User(session.account.id, session.account.name, true), "room", room.View());
    }

    void CreateRoom(Session session, RoomSettings settings)
    {
        if (session.account == null)
        {
            Send(session, SFSEvent.ROOM_CREATION_ERROR, "errorMessage", "Not logged in");
        }
        else if (string.IsNullOrEmpty(settings.Name) || rooms.ContainsKey(settings.Name))
        {
            Send(session, SFSEvent.ROOM_CREATION_ERROR, "errorMessage", "Room name '" + settings.Name + "' is already taken");
        }
        else
        {
            ServerRoom room = new ServerRoom { id = nextRoomId++, name = settings.Name, groupId = settings.GroupId, maxUsers = settings.MaxUsers };
            rooms[room.name] = room;
            // ROOM_ADD goes to every logged-in session whatever the room's GroupId, while a real
            // SmartFox server tells only users subscribed to that group.
            foreach (Session other in sessions)
            {
                if (other.account != null)
                {
                    Send(other, SFSEvent.ROOM_ADD, "room", room.View());
                }
            }
        }
    }

    void Extension(Session session, string cmd)
    {
        if (session.account == null)
        {
            return;
        }
        if (cmd == "VIPBoots")
        {
            SFSObject data = new SFSObject();
            for (int i = 0; i < 4; i++)
            {
                data.PutFloat("vipBoot" + (i + 1), vipBoots[i]);
                data.PutBool("vipBoot" + (i + 1) + "Active", vipBootsActive[i]);
            }
            ExtensionResponse(session, cmd, data);
        }
        else
        {
            Console.WriteLine("[sfs] no extension handler for " + cmd);
        }
    }

    internal class Account
    {
        public int id;
        public string name;
        public string password;
        public double balance;
        public int level;
        public string avatar;
    }

    internal class ServerRoom
    {
        public int id;
        public string name;
        public string groupId;
        public int maxUsers;
        public List<Session> users = new List<Session>();

        public Room View()
        {
            return new Room(id, name, groupId, maxUsers, users.Count);
        }
    }

    // One client connection.
    internal class Session
    {
        internal readonly SmartFoxServerStandIn server;
        internal readonly SmartFox client;
        internal Account account;
        internal string zone;
        internal ServerRoom room;
        internal bool Closed;

        internal Session(SmartFoxServerStandIn server, SmartFox client)
        {
            this.server = server;
            this.client = client;
        }

        internal void Handle(IRequest request)
        {
            lock (server.sync)
            {
                if (!Closed)
                {
                    server.Handle(this, request);
                }
            }
        }

        internal void Close(string reason)
        {
            lock (server.sync)
            {
                if (!Closed)
                {
                    Console.WriteLine("[sfs] " + (account == null ? "(guest)" : account.name) + " disconnect");
                    server.Drop(this, reason);
                }
            }
        }
    }
}
