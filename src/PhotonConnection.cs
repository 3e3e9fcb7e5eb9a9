/*
 * Wraps one Photon peer in a shared ScriptableObject asset, which static methods reach through a
 * lazily found instance. Outgoing messages become custom operations whose code is the component
 * code, with the instance id and message code added under keys 255 and 254. Incoming events are
 * unpacked the same way and raised as EventReceived. Update must run every frame, because the peer
 * delivers events and status changes only while serviced.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ServerApplication;
using UnityEngine;

[CreateAssetMenu(fileName = "PhotonConnection", menuName = "PhotonConnection")]
public class PhotonConnection : ScriptableObject, IPhotonPeerListener
{
	private static PhotonConnection _staticInstance;
	
	public PhotonServerConfig config;
	private PhotonPeer peer;
	public bool connected = false;
	public StatusCode connectionStatus;
	
	[NonSerialized]
	public bool setup = false;
	
	public static PhotonConnection staticInstance
	{
		get
		{
			
			if (_staticInstance == null)
			{
				// Needs an active PhotonConnectionUpdater in a loaded scene; without one,
				// FindObjectOfType returns null and this line throws.
				_staticInstance = GameObject.FindObjectOfType<PhotonConnectionUpdater>().connection;
				
				_staticInstance.Setup();

			}

			return _staticInstance;
		}
	}

	public static bool Connected => staticInstance.connected;
	public static StatusCode ConnectionStatus => staticInstance.connectionStatus;
	
	#region Events
	/// <summary>
	/// bool - connected
	/// </summary>
	public static event Action<bool> StatusChanged;
	
	/// <summary>
	/// byte - component Code
	/// short - instance Id
	/// byte - msgCode
	/// Dictionary - parameters
	/// </summary>
	public static event Action<byte, short, byte, Dictionary<byte,object>> EventReceived;
	#endregion

	public void Setup()
	{
		if (!setup)
		{
			setup = true;

			// Every first Setup of an asset claims the static slot, so the most recently set-up
			// asset is the one the static methods use.
			_staticInstance = this;
			this.connected = false;
			this.connectionStatus = StatusCode.Disconnect;
			
			this.peer = new PhotonPeer(this, this.config.protocol);

			// Do not set this value too low at any case
			this.peer.DisconnectTimeout = 60000;
		}

	}

	public void Update()
	{

		if (this.peer != null)
		{
			this.peer.Service();
		}

	}

	public void OnApplicaitonQuit()
	{
		if (this.peer != null)
		{
			this.peer.Disconnect();
		}

		Debug.Log("Disconnected");
	}

	public static void Connect(Action<bool, string> _callBack)
	{
		staticInstance._Connect(_callBack);
	}

	public static void Disconnect()
	{
		staticInstance._Disconnect();
	}

	public static void SendMessage(byte compCode, short instanceId, byte msgCode, Dictionary<byte, object> parameters = null)
	{
		staticInstance._SendMessage(compCode, instanceId, msgCode, parameters);
	}
	
	public static void SendMessage(byte compCode, short instanceId, GameMessage msg)
	{
		staticInstance._SendMessage(compCode, instanceId, msg.code, msg.GetParameters());
	}
	
	public void _Connect(Action<bool, string> _callBack)
	{
		Setup();

		this.connectCallback = _callBack;
		// The address arrives through ConnectToIp. The connect result comes later through
		// OnStatusChanged, or directly from ConnectToIp on failure.
		config.GetConnectionString(ConnectToIp);

	}

	private void ConnectToIp(string ip)
	{

		// Both failure paths report "No Internet" and clear the callback, so later status changes
		// go to StatusChanged instead.
		if (string.IsNullOrEmpty(ip))
		{
			this.connectCallback(false, "No Internet");
			this.connectCallback = null;
			return;
		}
		
		if (!this.peer.Connect(ip, this.config.application))
		{
			this.connectCallback(false, "No Internet");
			this.connectCallback = null;
		}



	}

	public void _Disconnect()
	{
		Setup();
		this.peer.Disconnect();
	}

	public void OnStatusChanged(StatusCode statusCode)
	{
		this.connectionStatus = statusCode;
		switch (statusCode)
		{
		case StatusCode.Connect:
			Debug.Log("Connected");
			this.connected = true;
			break;
		default:
			Debug.Log("Diconnected.\n" + statusCode);
			this.connected = false;
			break;
			
		}

		// The first status after a connect attempt goes only to the callback, which is then
		// cleared; StatusChanged is not raised for that status.
		if (this.connectCallback != null)
		{
			this.connectCallback(this.connected, statusCode.ToString());
			this.connectCallback = null;
		}
		else if (StatusChanged != null)
		{
			StatusChanged(connected);
		}
	}

	public void OnEvent(EventData eventData)
	{
		if (EventReceived != null)
		{
			// Photon's event code carries the component code, mirroring _SendMessage. Keys 255 and
			// 254 must be present and boxed as short and byte, or the casts throw.
			EventReceived(eventData.Code,
				(short)eventData.Parameters[255],
				(byte)eventData.Parameters[254],
				(Dictionary<byte, object>) eventData.Parameters);
		}
		
	}

	public void _SendMessage(byte componentCode, short instanceId, byte messageCode, Dictionary<byte, object> parameters)
	{
		if (parameters == null)
			parameters = new Dictionary<byte, object>();
		
		// Add throws if the message already used key 255 or 254, so message fields must stay below
		// those keys; the caller's dictionary is changed in place.
		parameters.Add(255, instanceId);
		parameters.Add(254, messageCode);
		
		this.peer.OpCustom(componentCode, parameters, false);
	}



	public void DebugReturn(DebugLevel level, string msg)
	{
		
	}

	public System.Action<bool, string> connectCallback;
	
	
	
	public void OnOperationResponse(OperationResponse response)
	{
	}
}
