// Stands in for the Photon realtime client library (ExitGames.Client.Photon): the listener interface,
// status codes, protocols and the event and response data the peer hands to its listener. The
// Photon and Photon.Pun namespaces exist only so that files importing them compile.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
        void OnEvent(EventData eventData);
    }

    public enum StatusCode
    {
        Connect = 1024,
        Disconnect = 1025,
        Exception = 1026,
        ExceptionOnConnect = 1023,
        TimeoutDisconnect = 1040,
        DisconnectByServer = 1041
    }

    public enum ConnectionProtocol
    {
        Udp = 0,
        Tcp = 1
    }

    public enum DebugLevel
    {
        OFF = 0,
        ERROR = 1,
        WARNING = 2,
        INFO = 3,
        ALL = 5
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    public class OperationResponse
    {
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }
}

namespace Photon
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Photon.Pun
{
    internal static class NamespacePlaceholder
    {
    }
}
