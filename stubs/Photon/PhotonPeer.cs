// Stands in for the Photon client peer (ExitGames.Client.Photon.PhotonPeer). It reaches the
// in-process PhotonServerStandIn registered at the "host:port" address. Every listener callback is
// queued and runs only inside Service(), on the caller's thread.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class PhotonPeer
    {
        enum State
        {
            Disconnected,
            Connecting,
            Connected
        }

        readonly IPhotonPeerListener listener;
        readonly List<Action> pending = new List<Action>();
        State state = State.Disconnected;
        PhotonServerStandIn server;

        public ConnectionProtocol UsedProtocol { get; private set; }
        public int DisconnectTimeout { get; set; }

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocol)
        {
            this.listener = listener;
            UsedProtocol = protocol;
        }

        /// <summary>
        /// Returns false when the address does not parse or the peer is not disconnected; the
        /// result of the attempt comes later through OnStatusChanged.
        /// </summary>
        public bool Connect(string serverAddress, string applicationName)
        {
            string address = PhotonServerStandIn.NormalizeAddress(serverAddress);
            if (address == null || state != State.Disconnected)
            {
                return false;
            }
            state = State.Connecting;
            pending.Add(() =>
            {
                if (state != State.Connecting)
                {
                    return;
                }
                PhotonServerStandIn target = PhotonServerStandIn.Find(address);
                if (target != null && target.Accept(this))
                {
                    server = target;
                    state = State.Connected;
                    listener.OnStatusChanged(StatusCode.Connect);
                }
                else
                {
                    state = State.Disconnected;
                    listener.DebugReturn(DebugLevel.ERROR, "Could not connect to " + address);
                    listener.OnStatusChanged(StatusCode.ExceptionOnConnect);
                }
            });
            return true;
        }

        public void Disconnect()
        {
            if (state == State.Disconnected)
            {
                return;
            }
            if (server != null)
            {
                server.Remove(this);
                server = null;
            }
            state = State.Disconnected;
            pending.Clear();
            pending.Add(() => listener.OnStatusChanged(StatusCode.Disconnect));
        }

        /// <summary>
        /// Runs the queued callbacks. Callbacks queued while these run wait for the next call.
        /// </summary>
        public void Service()
        {
            if (pending.Count == 0)
            {
                return;
            }
            Action[] actions = pending.ToArray();
            pending.Clear();
            foreach (Action action in actions)
            {
                action();
            }
        }

        /// <summary>
        /// Sends the operation to the server, as a copy of the parameters, the way serializing would.
        /// </summary>
        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            if (state != State.Connected || server == null)
            {
                return false;
            }
            Dictionary<byte, object> copy = customOpParameters == null
                ? new Dictionary<byte, object>()
                : new Dictionary<byte, object>(customOpParameters);
            server.Receive(this, customOpCode, copy);
            return true;
        }

        internal void DeliverEvent(EventData eventData)
        {
            pending.Add(() => listener.OnEvent(eventData));
        }

        internal void DroppedByServer()
        {
            server = null;
            state = State.Disconnected;
            pending.Add(() => listener.OnStatusChanged(StatusCode.DisconnectByServer));
        }
    }
}
