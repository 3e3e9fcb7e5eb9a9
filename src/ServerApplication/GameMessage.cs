/*
 * Base types for messages. Each subclass names its byte code and maps its fields to and from the
 * byte-keyed dictionary that PhotonConnection sends and hands back on receipt. The common request
 * and response bases fix that mapping for messages with no fields, or with only a success flag and
 * text.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ServerApplication
{
    public abstract class GameMessage
    {
        public abstract byte code { get; }

        public GameMessage(){ }
        /// <summary>
        /// SetParameters is virtual, so the subclass override runs here before the subclass
        /// constructor body. Subclass field initializers have already run at this point, so the
        /// values it sets are kept.
        /// </summary>
        public GameMessage(ref Dictionary<byte, object> parameters)
        {
            SetParameters(ref parameters);
        }

        public virtual void SetParameters(ref Dictionary<byte, object> parameters) { }
        public virtual T SetParameters<T>(ref Dictionary<byte, object> parameters) where T : GameMessage
        {
            SetParameters(ref parameters);
            return this as T;
        }

        public virtual Dictionary<byte, object> GetParameters()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters.Add(0, this);
            return parameters;
        }

        public void AssignParameterSafe<T2>(ref Dictionary<byte, object> parameters, ref T2 target, byte code, int length = 0)
        {
        }

        /// <summary>
        /// Returns the fallback when the dictionary is null or lacks the key; a present value of
        /// another type still throws InvalidCastException.
        /// </summary>
        public static T TryGetValue<T>(ref Dictionary<byte, object> dict, byte key, T fallbackVal)
        {
            if (dict != null && dict.ContainsKey(key))
            {
                return (T)dict[key];
            }
            else
            {
                return fallbackVal;
            }
        }
    }

    public abstract class CommonRequestMessage : GameMessage
    {
        protected CommonRequestMessage() : base() { }

        /// <summary>
        /// Returning null is allowed: _SendMessage replaces it with a new dictionary, so such
        /// requests carry only the instance and message codes.
        /// </summary>
        public override Dictionary<byte, object> GetParameters()
        {
            return null;
        }

        public override void SetParameters(ref Dictionary<byte, object> parameters)
        {
        }

        public abstract override byte code { get; }
    }

    public abstract class CommonResponseMessage : GameMessage
    {
        protected CommonResponseMessage() : base() { }

        public bool success;
        public string message;

        public override Dictionary<byte, object> GetParameters()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters.Add((byte) 0, this.success);
            parameters.Add((byte)1, this.message);
            return parameters;
        }

        public override void SetParameters(ref Dictionary<byte, object> parameters)
        {
            this.success = (bool)parameters[0];
            this.message = (string)parameters[1];
        }

        public abstract override byte code { get; }
    }
}
