// Stands in for the game's Photon server: runs in this process, registered at a "host:port" address
// that PhotonPeer connects to. It prints every request it gets and answers the users (51), lobby
// (171), table (172) and private tables (174) components with the keys and boxed types the
// client's message classes read. Rounds are not played here; the operator pushes their events.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using ExitGames.Client.Photon;

public class PhotonServerStandIn
{
    const byte UsersComponent = 51;
    const byte LobbyComponent = 171;
    const byte TableComponent = 172;
    const byte PrivateTablesComponent = 174;
    const int SeatCount = 5;

    static readonly Dictionary<string, PhotonServerStandIn> running = new Dictionary<string, PhotonServerStandIn>();

    // Settings: what a new user starts with, and the boot of a table requested without one.
    public double StartBalance = 10000;
    public double DefaultBoot = 100;

    /// <summary>
    /// Every request line it printed, in order.
    /// </summary>
    public readonly List<string> Log = new List<string>();

    public string Address { get; private set; }
    public bool IsUp { get; private set; }

    readonly List<PhotonPeer> peers = new List<PhotonPeer>();
    readonly Dictionary<PhotonPeer, User> sessions = new Dictionary<PhotonPeer, User>();
    readonly Dictionary<string, User> users = new Dictionary<string, User>(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<short, Table> tables = new Dictionary<short, Table>();
    short nextTableId = 1;

    class User
    {
        public string Name;
        public string Email;
        public string PassHash;
        public string Avatar = "0";
        public double Balance;
        public int Level = 1;
        public int Xp = 0;
        public int LastXp = 0;
        public int NextXp = 100;
        public int GamesPlayed = 0;
        public int GamesWon = 0;
    }

    class Table
    {
        public short Id;
        public string Name;
        public byte Mode;
        public double Boot;
        public bool IsPrivate;
        public List<PhotonPeer> Watchers = new List<PhotonPeer>();
        public User[] Seats = new User[SeatCount];
    }

    PhotonServerStandIn(string address)
    {
        Address = address;
        IsUp = true;
    }

    /// <summary>
    /// Starts a server at "host:port", replacing one already running there.
    /// </summary>
    public static PhotonServerStandIn Start(string address)
    {
        string key = NormalizeAddress(address);
        if (key == null)
        {
            throw new ArgumentException("Not a host:port address: " + address);
        }
        PhotonServerStandIn old = Find(key);
        if (old != null)
        {
            old.Stop();
        }
        PhotonServerStandIn server = new PhotonServerStandIn(key);
        running[key] = server;
        return server;
    }

    public void Stop()
    {
        Down();
        if (Find(Address) == this)
        {
            running.Remove(Address);
        }
    }

    /// <summary>
    /// Drops every connection and refuses new ones until Up.
    /// </summary>
    public void Down()
    {
        IsUp = false;
        foreach (PhotonPeer peer in peers.ToArray())
        {
            Remove(peer);
            peer.DroppedByServer();
        }
    }

    public void Up()
    {
        IsUp = true;
    }

    /// <summary>
    /// Sends one event to every connected peer.
    /// </summary>
    public void Push(byte component, short instance, byte code, Dictionary<byte, object> parameters)
    {
        foreach (PhotonPeer peer in peers)
        {
            Send(peer, component, instance, code, parameters);
        }
    }

    internal static string NormalizeAddress(string address)
    {
        if (string.IsNullOrEmpty(address))
        {
            return null;
        }
        address = address.Trim();
        int colon = address.LastIndexOf(':');
        int port;
        if (colon <= 0 || !int.TryParse(address.Substring(colon + 1), NumberStyles.None, CultureInfo.InvariantCulture, out port)
            || port < 1 || port > 65535)
        {
            return null;
        }
        string host = address.Substring(0, colon).Trim();
        if (host.Equals("localhost", StringComparison.OrdinalIgnoreCase))
        {
            host = "127.0.0.1";
        }
        return host + ":" + port;
    }

    internal static PhotonServerStandIn Find(string address)
    {
        PhotonServerStandIn server;
        running.TryGetValue(address, out server);
        return server;
    }

    internal bool Accept(PhotonPeer peer)
    {
        if (!IsUp)
        {
            return false;
        }
        peers.Add(peer);
        return true;
    }

    internal void Remove(PhotonPeer peer)
    {
        foreach (Table table in tables.Values)
        {
            if (table.Watchers.Contains(peer))
            {
                Leave(peer, table);
            }
        }
        sessions.Remove(peer);
        peers.Remove(peer);
    }

    internal void Receive(PhotonPeer peer, byte component, Dictionary<byte, object> parameters)
    {
        short instance = Get<short>(parameters, 255, 0);
        byte code = Get<byte>(parameters, 254, 0);
        string line = "photon request " + component + " " + instance + " " + code + Describe(parameters);
        Console.WriteLine(line);
        Log.Add(line);

        User user;
        sessions.TryGetValue(peer, out user);
        switch (component)
        {
            case UsersComponent:
                OnUsersRequest(peer, user, instance, code, parameters);
                break;
            case LobbyComponent:
                OnLobbyRequest(peer, instance, code, parameters);
                break;
            case PrivateTablesComponent:
                OnPrivateTablesRequest(peer, instance, code, parameters);
                break;
            case TableComponent:
                OnTableRequest(peer, user, instance, code, parameters);
                break;
        }
    }

    void OnUsersRequest(PhotonPeer peer, User user, short instance, byte code, Dictionary<byte, object> p)
    {
        switch (code)
        {
            case 4: // SignupRequest -> SignupResponse (5): credentialsVerified, emailVerified, msg
            {
                string name = Get<string>(p, 0, null);
                string emailCode = Get<string>(p, 3, null);
                if (string.IsNullOrEmpty(name) || users.ContainsKey(name))
                {
                    UserReply(peer, instance, 5, false, false, "This username is already taken");
                }
                else if (string.IsNullOrEmpty(emailCode))
                {
                    UserReply(peer, instance, 5, true, false, "Enter the code sent to your email");
                }
                else
                {
                    users[name] = new User
                    {
                        Name = name,
                        Email = Get<string>(p, 1, string.Empty),
                        PassHash = Get<string>(p, 2, string.Empty),
                        Balance = StartBalance
                    };
                    UserReply(peer, instance, 5, true, true, "Signed up");
                }
                break;
            }
            case 0: // LoginRequest -> LoginResponse (1): success, message
            {
                User found;
                if (users.TryGetValue(Get<string>(p, 0, string.Empty), out found) && found.PassHash == Get<string>(p, 1, null))
                {
                    sessions[peer] = found;
                    UserReply(peer, instance, 1, true, found.Name);
                }
                else
                {
                    UserReply(peer, instance, 1, false, "Wrong username or password");
                }
                break;
            }
            case 2: // ProfileDetailsRequest -> ProfileUpdate (3), XpUpdate (6), BalanceUpdate (7)
                if (user == null)
                {
                    UserReply(peer, instance, 3, false, "Not logged in", string.Empty, string.Empty, string.Empty);
                    break;
                }
                SendProfile(peer, instance, user);
                Send(peer, UsersComponent, instance, 6, Params(null, null, user.Level, user.Xp, user.NextXp,
                    user.LastXp, user.GamesPlayed, user.GamesWon));
                SendBalance(peer, instance, user);
                break;
            case 8: // EditProfileRequest -> EditProfileResponse (9): success, message
            {
                string avatar = Get<string>(p, 0, null);
                string oldPass = Get<string>(p, 1, null);
                string newPass = Get<string>(p, 2, null);
                if (user == null)
                {
                    UserReply(peer, instance, 9, false, "Not logged in");
                }
                else if (!string.IsNullOrEmpty(newPass) && oldPass != user.PassHash)
                {
                    UserReply(peer, instance, 9, false, "Old password is incorrect");
                }
                else
                {
                    if (!string.IsNullOrEmpty(newPass))
                    {
                        user.PassHash = newPass;
                    }
                    if (!string.IsNullOrEmpty(avatar))
                    {
                        user.Avatar = avatar;
                    }
                    UserReply(peer, instance, 9, true, "Profile updated");
                    if (!string.IsNullOrEmpty(avatar))
                    {
                        SendProfile(peer, instance, user);
                    }
                }
                break;
            }
            case 10: // ThirdPartyTransaction: amount is added, then BalanceUpdate (7)
                if (user != null)
                {
                    user.Balance += Get<double>(p, 0, 0);
                    SendBalance(peer, instance, user);
                }
                break;
        }
    }

    void OnLobbyRequest(PhotonPeer peer, short instance, byte code, Dictionary<byte, object> p)
    {
        if (code == 0) // TableRequestMessage -> TableResponseMessage (1): table id as short
        {
            byte mode = (byte)instance;
            Table table = NewTable((mode == 1 ? "Muflis" : "Classic") + " #" + nextTableId, mode, Get<double>(p, 0, 0), false);
            Reply(peer, instance, LobbyComponent, 1, table.Id);
        }
    }

    void OnPrivateTablesRequest(PhotonPeer peer, short instance, byte code, Dictionary<byte, object> p)
    {
        string name = Get<string>(p, 0, string.Empty);
        Table found = tables.Values.FirstOrDefault(t => t.IsPrivate && t.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        if (code == 0) // CreatePrivateTableRequest -> (1): success, msg, tableIID
        {
            if (string.IsNullOrEmpty(name))
            {
                Reply(peer, instance, PrivateTablesComponent, 1, false, "Enter a table name", (short)-1);
            }
            else if (found != null)
            {
                Reply(peer, instance, PrivateTablesComponent, 1, false, "A table with this name already exists", (short)-1);
            }
            else
            {
                Table table = NewTable(name, Get<byte>(p, 2, 0), Get<double>(p, 1, 0), true);
                Reply(peer, instance, PrivateTablesComponent, 1, true, string.Empty, table.Id);
            }
        }
        else if (code == 2) // GetPrivateTableRequest -> (3): success, msg, tableIID
        {
            if (found == null)
            {
                Reply(peer, instance, PrivateTablesComponent, 3, false, "Table not found", (short)-1);
            }
            else
            {
                Reply(peer, instance, PrivateTablesComponent, 3, true, string.Empty, found.Id);
            }
        }
    }

    void OnTableRequest(PhotonPeer peer, User user, short instance, byte code, Dictionary<byte, object> p)
    {
        Table table;
        tables.TryGetValue(instance, out table);
        switch (code)
        {
            case 255: // join -> ComponentJoinResponse (254), TableDetailsMessage (0), TablePlayersDetailsMessage (1)
                if (table == null)
                {
                    Reply(peer, instance, TableComponent, 254, false, "Table not found");
                    break;
                }
                if (!table.Watchers.Contains(peer))
                {
                    table.Watchers.Add(peer);
                }
                Reply(peer, instance, TableComponent, 254, true, string.Empty);
                Send(peer, TableComponent, instance, 0, Params(table.Name, table.Boot, (byte)SeatCount, (byte)30, (byte)4,
                    table.Boot * 128, table.Boot * 1024, false, string.Empty, string.Empty, string.Empty, 0.0, table.Mode));
                Send(peer, TableComponent, instance, 1, PlayersParams(table));
                break;
            case 14: // TakeSeatRequest: seats the user, players to everyone at the table
                if (table == null || user == null || !table.Watchers.Contains(peer))
                {
                    break;
                }
                if (Array.IndexOf(table.Seats, user) < 0)
                {
                    int seat = Get<byte>(p, 0, 255);
                    if (seat >= SeatCount || table.Seats[seat] != null)
                    {
                        seat = Array.IndexOf(table.Seats, null);
                    }
                    if (seat >= 0)
                    {
                        table.Seats[seat] = user;
                    }
                }
                SendPlayersToAll(table);
                break;
            case 253: // leave: frees the seat, players to everyone left at the table
                if (table != null && table.Watchers.Contains(peer))
                {
                    Leave(peer, table);
                }
                break;
        }
    }

    Table NewTable(string name, byte mode, double boot, bool isPrivate)
    {
        Table table = new Table
        {
            Id = nextTableId++,
            Name = name,
            Mode = mode,
            Boot = boot > 0 ? boot : DefaultBoot,
            IsPrivate = isPrivate
        };
        tables[table.Id] = table;
        return table;
    }

    void Leave(PhotonPeer peer, Table table)
    {
        table.Watchers.Remove(peer);
        User user;
        if (sessions.TryGetValue(peer, out user))
        {
            int seat = Array.IndexOf(table.Seats, user);
            if (seat >= 0)
            {
                table.Seats[seat] = null;
            }
        }
        SendPlayersToAll(table);
    }

    void SendPlayersToAll(Table table)
    {
        foreach (PhotonPeer watcher in table.Watchers)
        {
            Send(watcher, TableComponent, table.Id, 1, PlayersParams(table));
        }
    }

    static Dictionary<byte, object> PlayersParams(Table table)
    {
        List<int> seats = new List<int>();
        for (int i = 0; i < SeatCount; i++)
        {
            if (table.Seats[i] != null)
            {
                seats.Add(i);
            }
        }
        return Params(
            seats.ToArray(),
            seats.Select(i => table.Seats[i].Name).ToArray(),
            seats.Select(i => table.Seats[i].Balance).ToArray(),
            new bool[seats.Count],
            new bool[seats.Count],
            seats.Select(i => table.Seats[i].Avatar).ToArray());
    }

    void SendProfile(PhotonPeer peer, short instance, User user)
    {
        UserReply(peer, instance, 3, true, string.Empty, user.Name, user.Avatar, user.Email);
    }

    void SendBalance(PhotonPeer peer, short instance, User user)
    {
        Send(peer, UsersComponent, instance, 7, Params(null, null, user.Balance));
    }

    void UserReply(PhotonPeer peer, short instance, byte code, params object[] values)
    {
        Send(peer, UsersComponent, instance, code, Params(values));
    }

    void Reply(PhotonPeer peer, short instance, byte component, byte code, params object[] values)
    {
        Send(peer, component, instance, code, Params(values));
    }

    /// <summary>
    /// Puts the values under keys 0, 1, 2...; a null value leaves its key out.
    /// </summary>
    static Dictionary<byte, object> Params(params object[] values)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i] != null)
            {
                parameters[(byte)i] = values[i];
            }
        }
        return parameters;
    }

    static void Send(PhotonPeer peer, byte component, short instance, byte code, Dictionary<byte, object> parameters)
    {
        EventData eventData = new EventData();
        eventData.Code = component;
        eventData.Parameters = parameters == null ? new Dictionary<byte, object>() : new Dictionary<byte, object>(parameters);
        eventData.Parameters[255] = instance;
        eventData.Parameters[254] = code;
        peer.DeliverEvent(eventData);
    }

    static T Get<T>(Dictionary<byte, object> parameters, byte key, T fallback)
    {
        object value;
        return parameters.TryGetValue(key, out value) && value is T ? (T)value : fallback;
    }

    static string Describe(Dictionary<byte, object> parameters)
    {
        StringBuilder text = new StringBuilder();
        foreach (KeyValuePair<byte, object> pair in parameters.OrderBy(pair => pair.Key))
        {
            if (pair.Key < 254)
            {
                text.Append(' ').Append(pair.Key).Append('=').Append(DescribeValue(pair.Value));
            }
        }
        return text.ToString();
    }

    static string DescribeValue(object value)
    {
        if (value == null)
        {
            return "null";
        }
        if (value is Array array)
        {
            List<string> items = new List<string>();
            foreach (object item in array)
            {
                items.Add(ValueText(item));
            }
            return TypeName(value.GetType().GetElementType()) + "[]:" + string.Join(",", items);
        }
        return TypeName(value.GetType()) + ":" + ValueText(value);
    }

    static string ValueText(object value)
    {
        if (value is bool b)
        {
            return b ? "true" : "false";
        }
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    static string TypeName(Type type)
    {
        switch (Type.GetTypeCode(type))
        {
            case TypeCode.Boolean: return "bool";
            case TypeCode.Byte: return "byte";
            case TypeCode.Int16: return "short";
            case TypeCode.Int32: return "int";
            case TypeCode.Int64: return "long";
            case TypeCode.Double: return "double";
            case TypeCode.String: return "string";
            default: return type.Name;
        }
    }
}
