// Stands in for Sfs2X.SmartFox, the SmartFox client. It reaches the in-process SmartFoxServerStandIn
// registered at the address given to Connect; events are queued and dispatched by ProcessEvents.
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Requests;

namespace Sfs2X
{
    public class SmartFox
    {
        readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
        readonly Queue<BaseEvent> events = new Queue<BaseEvent>();
        SmartFoxServerStandIn.Session session;

        public bool IsConnected { get; private set; }
        public User MySelf { get; private set; }
        public Room LastJoinedRoom { get; private set; }

        public void Connect(string host, int port)
        {
            if (session != null && !session.Closed)
            {
                return;
            }
            session = SmartFoxServerStandIn.Open(host, port, this);
            if (session == null)
            {
                Deliver(new SFSEvent(SFSEvent.CONNECTION, new Dictionary<string, object>
                {
                    { "success", false },
                    { "errorMessage", "Connection refused: no SmartFox server at " + host + ":" + port },
                }));
            }
        }

        public void Disconnect()
        {
            if (session != null && !session.Closed)
            {
                session.Close("manual");
            }
            IsConnected = false;
        }

        public void Send(IRequest request)
        {
            if (session != null && !session.Closed)
            {
                session.Handle(request);
            }
        }

        public void AddEventListener(string type, EventListenerDelegate listener)
        {
            if (!listeners.ContainsKey(type))
            {
                listeners[type] = new List<EventListenerDelegate>();
            }
            listeners[type].Add(listener);
        }

        public void RemoveEventListener(string type, EventListenerDelegate listener)
        {
            if (listeners.ContainsKey(type))
            {
                listeners[type].Remove(listener);
            }
        }

        // Dispatches the queued events on the caller's thread, after updating the client's state.
        public void ProcessEvents()
        {
            while (true)
            {
                BaseEvent evt;
                lock (events)
                {
                    if (events.Count == 0)
                    {
                        return;
                    }
                    evt = events.Dequeue();
                }
                Apply(evt);
                if (listeners.ContainsKey(evt.Type))
                {
                    foreach (EventListenerDelegate listener in listeners[evt.Type].ToArray())
                    {
                        listener(evt);
                    }
                }
            }
        }

        /// <summary>
        /// Every event, a refused Connect's included, waits here for ProcessEvents, as in the
        /// library's thread-safe mode; none is ever dispatched on the delivering thread, as the
        /// library does with that mode off.
        /// </summary>
        internal void Deliver(BaseEvent evt)
        {
            lock (events)
            {
                events.Enqueue(evt);
            }
        }

        void Apply(BaseEvent evt)
        {
            switch (evt.Type)
            {
                case SFSEvent.CONNECTION:
                    IsConnected = (bool)evt.Params["success"];
                    break;
                case SFSEvent.CONNECTION_LOST:
                    IsConnected = false;
                    MySelf = null;
                    LastJoinedRoom = null;
                    break;
                case SFSEvent.LOGIN:
                    MySelf = (User)evt.Params["user"];
                    break;
                case SFSEvent.LOGOUT:
                    MySelf = null;
                    LastJoinedRoom = null;
                    break;
                case SFSEvent.ROOM_JOIN:
                    LastJoinedRoom = (Room)evt.Params["room"];
                    break;
                case SFSEvent.USER_EXIT_ROOM:
                    Room room = (Room)evt.Params["room"];
                    if (((User)evt.Params["user"]).IsItMe && LastJoinedRoom != null && LastJoinedRoom.Id == room.Id)
                    {
                        LastJoinedRoom = null;
                    }
                    break;
            }
        }
    }
}
