/*
 * Defines the byte IDs of the server components and three component-level messages. The messages
 * are GameMessage types, each with its own byte code, 255, 254 and 253, and each converts its
 * fields to and from a byte-keyed parameter dictionary. Join and leave carry no parameters, while
 * the join response carries a success flag and a message.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ServerApplication
{
	public class GameStatics 
	{
		public static class Components
		{
			public const byte UsersManager = 51;
			public const byte RoulettesCollection = 161;
			public const byte RouletteTable = 162;
			public const byte TeenPattiLobby = 171;
			public const byte TeenPattiTable = 172;
			public const byte TeenPattiBotsManager = 173;
			public const byte TeenPattiPrivateTables = 174;
        }

		public class Messages
		{
			/// <summary>
			/// Shared static instances, one per message type.
			/// </summary>
			public static ComponentJoinRequest componentJoinRequest = new ComponentJoinRequest ();
			public static ComponentJoinResponse componentJoinResponse = new ComponentJoinResponse ();
			public static ComponentLeaveMessage componentLeaveMessage = new ComponentLeaveMessage ();

			public class ComponentJoinRequest : GameMessage
			{
				/// <summary>
				/// new const hides the base Code, and the overridden code property returns this
				/// value, so each subclass reports its own code.
				/// </summary>
				public new const byte Code = 255;
				public override byte code { get { return Code; } }
				public ComponentJoinRequest () : base (){ }
				public ComponentJoinRequest (ref Dictionary<byte, object> parameters): base (ref parameters){ }
				/// <summary>
				/// null stands for "no parameters", and SetParameters reads nothing to match.
				/// </summary>
				public override Dictionary<byte, object> GetParameters ()
				{
					return null;
				}
				public override void SetParameters (ref Dictionary<byte, object> parameters)
				{
				}
			}

			public class ComponentJoinResponse : GameMessage
			{
				public bool success;
				public string message = string.Empty;
				public new const byte Code = 254;
				public override byte code { get { return Code; } }
				public ComponentJoinResponse () : base (){ }
				public ComponentJoinResponse (ref Dictionary<byte, object> parameters) : base (ref parameters){ }
				/// <summary>
				/// Keys 0 and 1 must match the ones SetParameters reads. A missing key or a value
				/// of the wrong type makes the casts there throw.
				/// </summary>
				public override Dictionary<byte, object> GetParameters ()
				{
					Dictionary<byte, object> d = new Dictionary<byte, object> ();
					d.Add (0, success);
					d.Add (1, message);
					return d;
				}
				public override void SetParameters (ref Dictionary<byte, object> parameters)
				{
					success = (bool)parameters[0];
					message = (string)parameters[1];
				}
			}

			public class ComponentLeaveMessage : GameMessage
			{
				public new const byte Code = 253;
				public override byte code { get { return Code; } }
				public ComponentLeaveMessage () : base (){ }
				public ComponentLeaveMessage (ref Dictionary<byte, object> parameters): base (ref parameters){ }
				public override Dictionary<byte, object> GetParameters ()
				{
					return null;
				}
				public override void SetParameters (ref Dictionary<byte, object> parameters)
				{
				}
			}
		}
	}
}
