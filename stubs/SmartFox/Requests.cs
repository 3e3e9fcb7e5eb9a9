// Stands in for Sfs2X.Requests: the requests a SmartFox client sends, and RoomSettings.
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public interface IRequest
    {
    }

    public class LoginRequest : IRequest
    {
        public readonly string UserName;
        public readonly string Password;
        public readonly string ZoneName;
        public readonly SFSObject Params;

        public LoginRequest(string userName, string password, string zoneName, SFSObject parameters = null)
        {
            UserName = userName;
            Password = password;
            ZoneName = zoneName;
            Params = parameters;
        }
    }

    public class LogoutRequest : IRequest
    {
    }

    public class JoinRoomRequest : IRequest
    {
        public readonly string RoomName;
        public readonly string Password;

        /// <summary>
        /// Name only; the library's version also accepts a room id, a room to leave and a spectator
        /// flag.
        /// </summary>
        public JoinRoomRequest(string roomName, string password = null)
        {
            RoomName = roomName;
            Password = password;
        }
    }

    public class LeaveRoomRequest : IRequest
    {
        // Null means the last joined room.
        public readonly Room Room;

        public LeaveRoomRequest(Room room = null)
        {
            Room = room;
        }
    }

    public class RoomSettings
    {
        public string Name;
        public int MaxUsers = 10;
        public string GroupId = "default";

        public RoomSettings(string name)
        {
            Name = name;
        }
    }

    public class CreateRoomRequest : IRequest
    {
        public readonly RoomSettings Settings;

        /// <summary>
        /// No auto-join flag, so the creator is never joined to the new room.
        /// </summary>
        public CreateRoomRequest(RoomSettings settings)
        {
            Settings = settings;
        }
    }

    public class ExtensionRequest : IRequest
    {
        public readonly string Cmd;
        public readonly SFSObject Params;
        public readonly Room Room;

        public ExtensionRequest(string cmd, SFSObject parameters, Room room = null)
        {
            Cmd = cmd;
            Params = parameters;
            Room = room;
        }
    }
}
