// Stands in for Sfs2X.Core: SmartFox event names, the event object and the listener delegate.
using System.Collections.Generic;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public string Type { get; }
        public Dictionary<string, object> Params { get; }

        public BaseEvent(string type, Dictionary<string, object> parameters = null)
        {
            Type = type;
            Params = parameters ?? new Dictionary<string, object>();
        }
    }

    /// <summary>
    /// Only the event types this program uses are defined; the library's SFSEvent defines many
    /// more, such as message and variable updates.
    /// </summary>
    public class SFSEvent : BaseEvent
    {
        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string LOGOUT = "logout";
        public const string ROOM_JOIN = "roomJoin";
        public const string ROOM_JOIN_ERROR = "roomJoinError";
        public const string ROOM_ADD = "roomAdd";
        public const string ROOM_CREATION_ERROR = "roomCreationError";
        public const string USER_EXIT_ROOM = "userExitRoom";
        public const string EXTENSION_RESPONSE = "extensionResponse";

        public SFSEvent(string type, Dictionary<string, object> parameters = null) : base(type, parameters)
        {
        }
    }
}
