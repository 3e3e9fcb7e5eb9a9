/*
 * Sends one request and waits for its reply. The constructor subscribes to PhotonConnection
 * events, prepares an empty T and sends immediately. The first event matching the component code,
 * instance id and T's code fills T and is handed to the callback with a success flag and message.
 * Handling that event also unsubscribes. With no such event within 10 seconds the callback gets
 * false, "TIMEOUT" and no message instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ServerApplication;
using UnityEngine;

public class AwaitedServerMessage<T> : IDisposable where T : GameMessage
{
    private byte compCode;
    private short instanceId;
    private T awaitMessage;
    private Action<bool,string,T> callback;
    private Coroutine timeoutCr;

    public AwaitedServerMessage(byte _compCode, short _instanceId,  GameMessage _sendMessage, Action<bool,string,T> _callback)
    {
        PhotonConnection.EventReceived += PhotonConnection_EventReceived;
        compCode = _compCode;
        instanceId = _instanceId;
        // T needs a public parameterless constructor; every message type in UsersStatics has one.
        awaitMessage = (T)Activator.CreateInstance(typeof(T));
        
        callback = _callback;
        // Started before sending, so a reply handled at once stops it again.
        timeoutCr = StaticCoroutine.Start(TimeoutCr());
        
        PhotonConnection.SendMessage(_compCode, _instanceId, _sendMessage.code, _sendMessage.GetParameters());
    }

    private void PhotonConnection_EventReceived(byte _compCode, short _instanceId,
        byte _messageCode, Dictionary<byte, object> _parameters)
    {
        if (_compCode == compCode && _instanceId == instanceId && _messageCode == awaitMessage.code)
        {
            awaitMessage.SetParameters(ref _parameters);

            bool success = true;
            string message = string.Empty;
            
            // Replies shaped like CommonResponseMessage supply success and message from keys 0 and
            // 1; any other reply reports success with an empty message.
            if (_parameters.Count > 1 && _parameters[0] is bool && _parameters[1] is string)
            {
                success = (bool) _parameters[0];
                message = (string) _parameters[1];
            }
            
            callback?.Invoke(success, message, awaitMessage);
            Dispose();
        }
    }
    private IEnumerator TimeoutCr()
    {
        yield return new WaitForSeconds(10f);
        callback?.Invoke(false, "TIMEOUT", default);
        Dispose();
    }

    /// <summary>
    /// Unsubscribing here stops a later matching event from firing the callback again.
    /// </summary>
    public void Dispose()
    {
        if (timeoutCr != null)
        {
            StaticCoroutine.Stop(timeoutCr);
        }
        PhotonConnection.EventReceived -= PhotonConnection_EventReceived;
        awaitMessage = default;
        timeoutCr = null;
        callback = null;
    }
}
