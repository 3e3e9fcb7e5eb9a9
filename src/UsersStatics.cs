/*
 * Defines the account messages exchanged with the server. Each message pairs a fixed byte code
 * with a mapping between its public fields and a byte-keyed parameter dictionary. GetParameters
 * builds a fresh dictionary for sending. The dictionary constructor runs SetParameters through the
 * GameMessage base, so a received message is filled as it is built. Sender and receiver must agree
 * on the key for each field and on the boxed type stored under it, and PhotonConnection adds its
 * routing keys 254 and 255 beside these field keys.
 */
using System.Collections.Generic;
using ServerApplication;

public class UsersStatics
{
	public class Messages
	{
		public class LoginRequest : GameMessage
		{
			/// <summary>
			/// Leading zeros are only layout: C# reads these literals as decimal, so 008 is eight
			/// and 010 is ten, not octal. Codes need only be unique within the users component,
			/// because events are filtered by component code first.
			/// </summary>
			public const byte Code = 000;
			public string username;
			public string pass;
			public string build;

			public LoginRequest() { }
			
			public LoginRequest(ref Dictionary<byte, object> parameters) : base(ref parameters){}
			
			public override byte code => Code;

			/// <summary>
			/// Key 9 carries the build string, leaving keys 2 to 8 unused here; SignupRequest uses
			/// the same key 9 for its build.
			/// </summary>
			public override Dictionary<byte, object> GetParameters()
			{
				Dictionary<byte, object> parameters = new Dictionary<byte, object>();
				parameters.Add(0, username);
				parameters.Add(1, pass);
				parameters.Add(9, build);
				return parameters;
			}

			/// <summary>
			/// Every key read here must be present and hold a string or null. A missing key throws
			/// KeyNotFoundException, and any other boxed type throws InvalidCastException.
			/// </summary>
			public override void SetParameters(ref Dictionary<byte, object> parameters)
			{
				username = (string)parameters[0];
				pass = (string)parameters[1];
				build = (string)parameters[9];
			}
		}
		
		/// <summary>
		/// Carries only success and message, which CommonResponseMessage reads from keys 0 and 1.
		/// </summary>
		public class LoginResponse : CommonResponseMessage
		{
			public const byte Code = 001;
			public override byte code => Code;
		}

		public class ProfileDetailsRequest : GameMessage
		{
			public const byte Code = 002;
			public string username;
			
			public ProfileDetailsRequest() { }
			
			public ProfileDetailsRequest(ref Dictionary<byte, object> parameters) : base(ref parameters){}
			
			public override byte code => Code;

			public override Dictionary<byte, object> GetParameters()
			{
				Dictionary<byte, object> parameters = new Dictionary<byte, object>();
				parameters.Add(0, username);
				return parameters;
			}

			public override void SetParameters(ref Dictionary<byte, object> parameters)
			{
				username = (string)parameters[0];
			}
		}

		/// <summary>
		/// UserInfo applies only the username, avatar and email fields that pass IsNotEmpty. A
		/// partial update can therefore leave the other fields empty and keep their stored values.
		/// </summary>
		public class ProfileUpdate : GameMessage
		{
			public const byte Code = 003;
			public bool success;
			public string message;
			public string username;
			public string avatar;
			public string email;

			
			
			public ProfileUpdate() { }
			
			public ProfileUpdate(ref Dictionary<byte, object> parameters) : base(ref parameters){}
			
			public override byte code => Code;

			public override Dictionary<byte, object> GetParameters()
			{
				Dictionary<byte, object> parameters = new Dictionary<byte, object>();
				parameters.Add(0, success);
				parameters.Add(1, message);
				parameters.Add(2, username);
				parameters.Add(3, avatar);
				parameters.Add(4, email);
				return parameters;
			}

			public override void SetParameters(ref Dictionary<byte, object> parameters)
			{
				// Key 0 must always hold a boxed bool, since casting a missing or null entry to
				// bool throws.
				success = (bool)parameters[0];
				message = (string)parameters[1];
				username = (string)parameters[2];
				avatar = (string)parameters[3];
				email = (string)parameters[4];
			}
		}
		
		/// <summary>
		/// Keys start at 2, leaving 0 and 1 free, so AwaitedServerMessage never reads a success
		/// flag and message from this message.
		/// </summary>
		public class XpUpdate : GameMessage
		{
			public const byte Code = 006;

			public int level;
			public int xp;
			public int nextXp;
			public int lastXp;
			public int gamesPlayed;
			public int gamesWon;

			public XpUpdate() { }
			
			public XpUpdate(ref Dictionary<byte, object> parameters) : base(ref parameters){}
			public override byte code => Code;

			public override Dictionary<byte, object> GetParameters()
			{
				Dictionary<byte, object> parameters = new Dictionary<byte, object>();
				parameters.Add(2, level);
				parameters.Add(3, xp);
				parameters.Add(4, nextXp);
				parameters.Add(5, lastXp);
				parameters.Add(6, gamesPlayed);
				parameters.Add(7, gamesWon);

				return parameters;
			}

			/// <summary>
			/// Unboxing needs the exact type: a value boxed as long or short under any of keys 2 to
			/// 7 throws InvalidCastException rather than converting.
			/// </summary>
			public override void SetParameters(ref Dictionary<byte, object> parameters)
			{
				level = (int)parameters[2];
				xp = (int)parameters[3];
				nextXp = (int)parameters[4];
				lastXp = (int)parameters[5];
				gamesPlayed = (int)parameters[6];
				gamesWon = (int)parameters[7];

			}
		}
		
		/// <summary>
		/// UserInfo copies this balance straight into its Balance observable when the message
		/// arrives.
		/// </summary>
		public class BalanceUpdate : GameMessage
		{
			public const byte Code = 007;

			public double balance;
			
			public BalanceUpdate() { }
			
			public BalanceUpdate(ref Dictionary<byte, object> parameters) : base(ref parameters){}
			
			public override byte code => Code;

			public override Dictionary<byte, object> GetParameters()
			{
				Dictionary<byte, object> parameters = new Dictionary<byte, object>();
				parameters.Add(2, balance);

				return parameters;
			}

			public override void SetParameters(ref Dictionary<byte, object> parameters)
			{
				// The value must arrive boxed as double; a boxed int such as 100 fails the cast
				// even though the number fits.
				balance = (double)parameters[2];
			}
		}
		
		public class SignupRequest : GameMessage
		{
			public const byte Code = 004;

			public string username;
			public string email;
			public string pass;
			public string emailCode;
			public string build;

			public SignupRequest() { }
			public SignupRequest(ref Dictionary<byte, object> parameters) : base(ref parameters){}
			
			public override byte code => Code;

			public override Dictionary<byte, object> GetParameters()
			{
				Dictionary<byte, object> parameters = new Dictionary<byte, object>();
				parameters.Add(0, username);
				parameters.Add(1, email);
				parameters.Add(2, pass);
				parameters.Add(3, emailCode);
				parameters.Add(9, build);
				return parameters;
			}

			public override void SetParameters(ref Dictionary<byte, object> parameters)
			{
				username = (string) parameters[0];
				email = (string) parameters[1];
				pass = (string) parameters[2];
				emailCode = (string) parameters[3];
				build = (string) parameters[9];
			}
		}
		
		/// <summary>
		/// Unlike the common responses, key 1 holds a bool here. AwaitedServerMessage therefore
		/// keeps its default success of true with an empty message, and callers read
		/// credentialsVerified, emailVerified and msg instead.
		/// </summary>
		public class SignupResponse : GameMessage
		{
			public const byte Code = 005;

			public bool credentialsVerified;
			public bool emailVerified;
			public string msg;

			public SignupResponse() { }
			
			public SignupResponse(ref Dictionary<byte, object> parameters) : base(ref parameters){}
			
			public override byte code => Code;

			public override Dictionary<byte, object> GetParameters()
			{
				Dictionary<byte, object> parameters = new Dictionary<byte, object>();
				parameters.Add(0, credentialsVerified);
				parameters.Add(1, emailVerified);
				parameters.Add(2, msg);
				return parameters;
			}

			public override void SetParameters(ref Dictionary<byte, object> parameters)
			{
				credentialsVerified = (bool) parameters[0];
				emailVerified = (bool) parameters[1];
				msg = (string) parameters[2];
			}
		}
		
		public class EditProfileRequest : GameMessage
		{
			public const byte Code = 008;

			public string newAvatar;
			public string oldPass;
			public string newPass;

			public EditProfileRequest() { }
			
			public EditProfileRequest(ref Dictionary<byte, object> parameters) : base(ref parameters){}
			
			public override byte code => Code;

			public override Dictionary<byte, object> GetParameters()
			{
				Dictionary<byte, object> parameters = new Dictionary<byte, object>();
				parameters.Add(0, newAvatar);
				parameters.Add(1, oldPass);
				parameters.Add(2, newPass);
				return parameters;
			}

			public override void SetParameters(ref Dictionary<byte, object> parameters)
			{
				newAvatar = (string) parameters[0];
				oldPass = (string) parameters[1];
				newPass = (string) parameters[2];
			}
		}

		public class EditProfileResponse : CommonResponseMessage
		{
			public const byte Code = 009;
			public override byte code => Code;
		}
		
		public class ThirdPartyTransaction : GameMessage
		{
			public const byte Code = 010;

			public double amount;
			public string source;
			public long timestamp;

			public ThirdPartyTransaction() { }
			
			public ThirdPartyTransaction(ref Dictionary<byte, object> parameters) : base(ref parameters){}
			
			public override byte code => Code;

			public override Dictionary<byte, object> GetParameters()
			{
				Dictionary<byte, object> parameters = new Dictionary<byte, object>();
				parameters.Add(0, amount);
				parameters.Add(1, source);
				parameters.Add(2, timestamp);
				return parameters;
			}

			public override void SetParameters(ref Dictionary<byte, object> parameters)
			{
				// The timestamp must arrive boxed as long; a boxed int throws on this cast.
				amount = (double) parameters[0];
				source = (string) parameters[1];
				timestamp = (long) parameters[2];
			}

		}
	}
}
