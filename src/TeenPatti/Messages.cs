/*
 * Defines the messages that a Teen Patti table exchanges between server and client. Each nested
 * class pairs a byte Code with public fields. GetParameters turns those fields into a fresh
 * Dictionary<Byte, Object> keyed by small byte indices, and SetParameters reads the same keys back
 * into the fields, so the key numbers are the contract between the two sides. Codes are numbered
 * per group: lobby, in-table, private-lobby and bot-report classes all reuse low values such as 0,
 * so a code identifies a class only within its group. Decoding varies by class. Some read every
 * key through GameMessage.TryGetValue with a fallback. Others cast directly, which throws when a
 * key is missing or boxed as another type.
 */
namespace TeenPatti
{
	using System;
	using System.Collections.Generic;

	using ServerApplication;
	

	/// <summary>
	/// Static container with no state of its own; every message type is a public nested class named
	/// as Messages.X. Most classes repeat one pattern: a const Code, a code property returning it,
	/// a GetParameters that builds a new dictionary on each call, and a SetParameters that
	/// overwrites the fields from a dictionary with the same keys.
	/// </summary>
	public static class Messages
	{
		#region Lobby messages

		// Server <-> Client Table create request messages
		public class TableRequestMessage : GameMessage
		{
			/// <summary>
			/// Code 0 among the lobby messages (0 to 3); TableDetailsMessage,
			/// CreatePrivateTableRequest and BotsReportMessage also use 0, so the value is distinct
			/// only inside this group.
			/// </summary>
			public const Byte Code = 0;

			// extended data
			public double bootAmount;
			/// <summary>
			/// A fresh instance holds false here, yet SetParameters falls back to true when key 1
			/// is absent, so decoding an empty dictionary gives a different value than constructing
			/// a new message.
			/// </summary>
			public bool playWithBots;
			public byte gameMode;
			public string tableName;

			// constructors
			public TableRequestMessage()
				: base()
			{
			}

			public TableRequestMessage(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{
			}


			public override Byte code { get { return TableRequestMessage.Code; } }

			#region Base overrides

			/// <summary>
			/// Keys 0 to 3 mirror SetParameters below; renumbering one side without the other puts
			/// values into the wrong fields. The values are boxed as double, bool, byte and string,
			/// the same types SetParameters asks TryGetValue for.
			/// </summary>
			public override Dictionary<Byte, Object> GetParameters()
			{
				Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();


				parameters.Add( 0, this.bootAmount );
				parameters.Add( 1, this.playWithBots );
				parameters.Add( 2, this.gameMode );
				parameters.Add( 3, this.tableName );


				return parameters;
			}

			/// <summary>
			/// Each field is read through TryGetValue with its own fallback as the third argument,
			/// so for an empty dictionary this yields boot 0, bots true, mode 0 and an empty name
			/// rather than throwing.
			/// </summary>
			public override void SetParameters(ref Dictionary<Byte, Object> parameters)
			{
				this.bootAmount 	= GameMessage.TryGetValue<double>( ref parameters, 0, 0 );
				this.playWithBots 	= GameMessage.TryGetValue<bool>( ref parameters, 1, true );
				this.gameMode 		= GameMessage.TryGetValue<byte>( ref parameters, 2, 0 );
				this.tableName 		= GameMessage.TryGetValue<string>( ref parameters, 3, string.Empty );
			}

			#endregion
		}

		// Server <-> Client Table create response messages
		public class TableResponseMessage : GameMessage
		{
			public const Byte Code = 1;

			// extended data
			public short tableInstanceId;


			// constructors
			public TableResponseMessage()
				: base()
			{
			}

			public TableResponseMessage(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{
			}


			public override Byte code { get { return TableResponseMessage.Code; } }

			#region Base overrides

			public override Dictionary<Byte, Object> GetParameters()
			{
				Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();


				// Boxed as short, the exact type SetParameters unboxes to.
				parameters.Add( 0, this.tableInstanceId );


				return parameters;
			}

			public override void SetParameters(ref Dictionary<Byte, Object> parameters)
			{
				// Unlike the request this read is strict: a missing key 0 throws
				// KeyNotFoundException, and since unboxing needs the exact type, an id boxed as
				// int instead of short throws InvalidCastException.
				this.tableInstanceId = (short)parameters[ 0 ];
			}

			#endregion
		}

		// Server <-> Client Data messages
		public class LiveTablesDataRequest : CommonRequestMessage
		{
			/// <summary>
			/// Adds no fields and no dictionary constructor; apart from code 2 it relies entirely
			/// on CommonRequestMessage.
			/// </summary>
			public const Byte Code = 2;


			// constructors
			public LiveTablesDataRequest()
				: base()
			{
			}

			#region Base overrides

			public override byte code { get { return LiveTablesDataRequest.Code; } }

			#endregion
		}

		// Server <-> Client Data messages
		public class LiveTablesDataUpdate : GameMessage
		{
			public const Byte Code = 3;

			// extended data
			public List<string> names 				= new List<string>();
			public List<double> bootAmounts 		= new List<double>();
			public List<string> players 			= new List<string>();
			public List<string> playershand 		= new List<string>();
			/// <summary>
			/// All five lists start empty rather than null, so GetParameters on a fresh instance
			/// sends five empty lists; nothing here ties their lengths together.
			/// </summary>
			public List<string> playersBalance 		= new List<string>();


			// constructors
			public LiveTablesDataUpdate()
				: base()
			{
			}

			public LiveTablesDataUpdate(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{
			}


			public override Byte code { get { return LiveTablesDataUpdate.Code; } }

			#region Base overrides

			public override Dictionary<Byte, Object> GetParameters()
			{
				Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();

				parameters.Add( 0, this.names );
				parameters.Add( 1, this.bootAmounts );
				parameters.Add( 2, this.players );
				parameters.Add( 3, this.playershand );
				parameters.Add( 4, this.playersBalance );

				return parameters;
			}

			/// <summary>
			/// Replaces each list with the object stored in the dictionary instead of copying into
			/// the existing ones, so the lists created by the initializers are dropped. Each cast
			/// needs the exact List type: a missing key, or a string[] under key 0, throws.
			/// </summary>
			public override void SetParameters(ref Dictionary<Byte, Object> parameters)
			{
				this.names 				= (List<string>)parameters[ 0 ];
				this.bootAmounts 		= (List<double>)parameters[ 1 ];
				this.players 			= (List<string>)parameters[ 2 ];
				this.playershand 		= (List<string>)parameters[ 3 ];
				this.playersBalance 	= (List<string>)parameters[ 4 ];
			}

			#endregion
		}

		// Client -> Server  Join request messages
		public class TableJoinRequest : ServerApplication.GameStatics.Messages.ComponentJoinRequest
		{
			/// <summary>
			/// The initializer and the fallback in SetParameters agree on true, so a dictionary
			/// without key 0 decodes the same as a new request.
			/// </summary>
			public bool autoJoin = true; // auto join as player, when trying to join a table


			// constructors
			public TableJoinRequest()
				: base()
			{
			}

			public TableJoinRequest(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{

			}

			#region Base overrides

			/// <summary>
			/// Builds its own dictionary holding only autoJoin under key 0; nothing from
			/// ComponentJoinRequest is added to it here.
			/// </summary>
			public override Dictionary<Byte, Object> GetParameters()
			{
				Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();


				parameters.Add( 0, this.autoJoin );


				return parameters;
			}

			public override void SetParameters(ref Dictionary<Byte, Object> parameters)
			{
				this.autoJoin = GameMessage.TryGetValue<bool>( ref parameters, 0, true );
			}

			#endregion
		}

		#endregion
		#region Server -> Client -> Server messages

		// Server -> Client game details message ( boot amount, pot etc. )
		public class TableDetailsMessage : GameMessage
		{
			/// <summary>
			/// In-table codes 0 to 14 are each used once in this group but are not assigned in
			/// declaration order; CardsDistributedMessage takes 9 and
			/// PlayerSeeRequest/PlayerSeeResponse take 10 and 11.
			/// </summary>
			public const Byte Code = 0;

			// game data
			public string tableName;
			public double bootAmount;
			public byte maxPlayers;
			public byte turnTime;
			public byte maxBlinds;
			public double maxBet;
			public double maxPot;

			// dynamic data
			public bool gameRunning;
			public string currentDealer;
			public string currentTurnPlayer;
			public string currentTurnStartTime;
			public double potAmount;

			public byte variationCode;


			// constructors
			public TableDetailsMessage()
				: base()
			{
			}

			public TableDetailsMessage(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{
			}


			public override byte code { get { return TableDetailsMessage.Code; } }

			#region Base overrides

			/// <summary>
			/// Keys follow the field declarations in order: static table settings at 0 to 6,
			/// dynamic state at 7 to 11 and variationCode last at 12.
			/// </summary>
			public override Dictionary<Byte, Object> GetParameters()
			{
				Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();


				parameters.Add( 0, this.tableName );
				parameters.Add( 1, this.bootAmount );
				parameters.Add( 2, this.maxPlayers );
				parameters.Add( 3, this.turnTime );
				parameters.Add( 4, this.maxBlinds );
				parameters.Add( 5, this.maxBet );
				parameters.Add( 6, this.maxPot );
				parameters.Add( 7, this.gameRunning );
				parameters.Add( 8, this.currentDealer );
				parameters.Add( 9, this.currentTurnPlayer );
				parameters.Add( 10, this.currentTurnStartTime );
				parameters.Add( 11, this.potAmount );
				parameters.Add( 12, this.variationCode );


				return parameters;
			}

			public override void SetParameters(ref Dictionary<Byte, Object> parameters)
			{
				// Keys 0 to 11 are cast directly, so each must be present with its exact boxed
				// type; for example a maxPlayers boxed as int rather than byte throws
				// InvalidCastException.
				this.tableName = (string) parameters[ 0 ];
				this.bootAmount = (double) parameters[ 1 ];
				this.maxPlayers = (byte) parameters[ 2 ];
				this.turnTime = (byte) parameters[ 3 ];
				this.maxBlinds = (byte) parameters[ 4 ];
				this.maxBet = (double) parameters[ 5 ];
				this.maxPot = (double) parameters[ 6 ];
				this.gameRunning = (bool) parameters[ 7 ];
				this.currentDealer = (string) parameters[ 8 ];
				this.currentTurnPlayer = (string) parameters[ 9 ];
				this.currentTurnStartTime = (string) parameters[ 10 ];
				this.potAmount = (double) parameters[ 11 ];
				// Only variationCode is read leniently, so a dictionary that stops at key 11 still
				// decodes and leaves variationCode at 0.
				this.variationCode = GameMessage.TryGetValue<byte>( ref parameters, 12, 0);
			}

			#endregion
		}

		// Server -> Client players details message
		public class TablePlayersDetailsMessage : GameMessage
		{
			public const Byte Code = 1;

			// extended data
			public int[] seatIndexes;
			public string[] usernames;
			public double[] balances;
			public bool[] isPlaying;
			public bool[] isPacked;
			public string[] avatars;


			// constructors
			public TablePlayersDetailsMessage()
				: base()
			{
			}

			public TablePlayersDetailsMessage(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{
			}


			public override byte code { get { return TablePlayersDetailsMessage.Code; } }

			#region Base overrides

			/// <summary>
			/// The six arrays go out as they are under keys 0 to 5. No length check happens here,
			/// so code that walks them by a shared index must keep their lengths equal.
			/// </summary>
			public override Dictionary<Byte, Object> GetParameters()
			{
				Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();


				parameters.Add( 0, this.seatIndexes );
				parameters.Add( 1, this.usernames );
				parameters.Add( 2, this.balances );
				parameters.Add( 3, this.isPlaying );
				parameters.Add( 4, this.isPacked );
				parameters.Add( 5, this.avatars );


				return parameters;
			}

			public override void SetParameters(ref Dictionary<Byte, Object> parameters)
			{
				// Each cast hands back the array object stored in the dictionary; a missing key,
				// or a List where an array is expected, throws.
				this.seatIndexes = (int[]) parameters[ 0 ];
				this.usernames = (string[]) parameters[ 1 ];
				this.balances = (double[]) parameters[ 2 ];
				this.isPlaying = (bool[]) parameters[ 3 ];
				this.isPacked = (bool[]) parameters[ 4 ];
				this.avatars = (string[]) parameters[ 5 ];
			}

			#endregion
		}

		// Server -> Client new game has started message
		public class NewGameStartedMessage : GameMessage
		{
			/// <summary>
			/// Payload is only the dealer's name; SetParameters throws if key 0 is absent.
			/// </summary>
			public const Byte Code = 2;

			// extended data
			public string dealerName;


			// constructors
			public NewGameStartedMessage()
				: base()
			{
			}

			public NewGameStartedMessage(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{
			}


			public override byte code { get { return NewGameStartedMessage.Code; } }

			#region Base overrides

			public override Dictionary<Byte, Object> GetParameters()
			{
				Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();


				parameters.Add( 0, this.dealerName );


				return parameters;
			}

			public override void SetParameters(ref Dictionary<Byte, Object> parameters)
			{
				this.dealerName = (string) parameters[ 0 ];
			}

			#endregion
		}

		// Server -> Client cards distributed message
		public class CardsDistributedMessage : GameMessage
		{
			/// <summary>
			/// Code 9 sits out of declaration order but is still distinct from every other code in
			/// this group.
			/// </summary>
			public const Byte Code = 9;

			// extended data
			public string[] players;

			// constructors
			public CardsDistributedMessage()
				: base()
			{
			}

			public CardsDistributedMessage(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{
			}


			public override byte code { get { return CardsDistributedMessage.Code; } }

			#region Base overrides

			public override Dictionary<Byte, Object> GetParameters()
			{
				Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();


				parameters.Add( 0, this.players );


				return parameters;
			}

			public override void SetParameters(ref Dictionary<Byte, Object> parameters)
			{
				this.players = (string[]) parameters[ 0 ];
			}

			#endregion
		}

		// Server -> Client boot deduct message
		public class BootDeductMessage : GameMessage
		{
			/// <summary>
			/// Only the resulting pot total is carried, not the deducted boot amount itself.
			/// </summary>
			public const Byte Code = 3;

			// extended data
			public double updatedPotAmount;


			// constructors
			public BootDeductMessage()
				: base()
			{
			}

			public BootDeductMessage(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{
			}


			public override byte code { get { return BootDeductMessage.Code; } }

			#region Base overrides

			public override Dictionary<Byte, Object> GetParameters()
			{
				Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();


				parameters.Add( 0, this.updatedPotAmount );


				return parameters;
			}

			public override void SetParameters(ref Dictionary<Byte, Object> parameters)
			{
				this.updatedPotAmount = (double) parameters[ 0 ];
			}

			#endregion
		}

		// Server -> Client player turn changed message
		public class TurnMessage : GameMessage
		{
			public const Byte Code = 4;

			// extended data
			public string turnPlayerName;
			/// <summary>
			/// Kept as a string, so whatever time format the sender writes passes through unparsed,
			/// as currentTurnStartTime does in TableDetailsMessage.
			/// </summary>
			public string turnStartTimeGMT;
			public double currentBet;
			public bool canShow;
			public bool canSideShow;


			// constructors
			public TurnMessage()
				: base()
			{
			}

			public TurnMessage(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{
			}


			public override byte code { get { return TurnMessage.Code; } }

			#region Base overrides

			public override Dictionary<Byte, Object> GetParameters()
			{
				Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();


				parameters.Add( 0, this.turnPlayerName );
				parameters.Add( 1, this.turnStartTimeGMT );
				parameters.Add( 2, this.currentBet );
				parameters.Add( 3, this.canShow );
				parameters.Add( 4, this.canSideShow );


				return parameters;
			}

			/// <summary>
			/// All five reads are strict casts; the two flags must arrive boxed as bool, not as
			/// numbers.
			/// </summary>
			public override void SetParameters(ref Dictionary<Byte, Object> parameters)
			{
				this.turnPlayerName = (string) parameters[ 0 ];
				this.turnStartTimeGMT = (string) parameters[ 1 ];
				this.currentBet = (double) parameters[ 2 ];
				this.canShow = (bool) parameters[ 3 ];
				this.canSideShow = (bool) parameters[ 4 ];
			}

			#endregion
		}

		// Client -> Server player request see Cards
		public class PlayerSeeRequest : CommonRequestMessage
		{
			/// <summary>
			/// No payload beyond code 10, which sits next to PlayerSeeResponse's 11.
			/// </summary>
			public const Byte Code = 10;


			// constructors
			public PlayerSeeRequest()
				: base()
			{
			}

			#region Base overrides

			public override byte code { get { return PlayerSeeRequest.Code; } }

			#endregion
		}

		// Server -> Client player cards respond
		public class PlayerSeeResponse : GameMessage
		{
			public const Byte Code = 11;

			// extended data
			public byte[] cards;
			public string handRank;
			public string playerName;


			// constructors
			public PlayerSeeResponse()
				: base()
			{
			}

			public PlayerSeeResponse(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{
			}


			public override byte code { get { return PlayerSeeResponse.Code; } }

			#region Base overrides

			public override Dictionary<Byte, Object> GetParameters()
			{
				Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();


				parameters.Add( 0, this.cards );
				parameters.Add( 1, this.handRank );
				parameters.Add( 2, this.playerName );


				return parameters;
			}

			/// <summary>
			/// cards is taken as the byte[] found under key 0; its length is not checked here.
			/// </summary>
			public override void SetParameters(ref Dictionary<Byte, Object> parameters)
			{
				this.cards = (byte[]) parameters[ 0 ];
				this.handRank = (string) parameters[ 1 ];
				this.playerName = (string) parameters[ 2 ];
			}

			#endregion
		}

		// Client -> Server player bet message
		public class PlayerBetMessage : GameMessage
		{
			/// <summary>
			/// Client-to-server; the show and side-show flags travel in the same message as
			/// betAmount instead of in separate request types.
			/// </summary>
			public const Byte Code = 5;

			// extended data
			public double betAmount;
			public bool showRequested;
			public bool sideShowRequested;


			// constructors
			public PlayerBetMessage()
				: base()
			{
			}

			public PlayerBetMessage(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{
			}


			public override byte code { get { return PlayerBetMessage.Code; } }

			#region Base overrides

			public override Dictionary<Byte, Object> GetParameters()
			{
				Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();


				parameters.Add( 0, this.betAmount );
				parameters.Add( 1, this.showRequested );
				parameters.Add( 2, this.sideShowRequested );


				return parameters;
			}

			/// <summary>
			/// Strict reads: a sender that omits any of keys 0 to 2 makes this throw
			/// KeyNotFoundException.
			/// </summary>
			public override void SetParameters(ref Dictionary<Byte, Object> parameters)
			{
				this.betAmount = (double) parameters[ 0 ];
				this.showRequested = (bool) parameters[ 1 ];
				this.sideShowRequested = (bool) parameters[ 2 ];
			}

			#endregion
		}

		// Server -> Client bet placed message
		public class BetPlacedMessage : GameMessage
		{
			/// <summary>
			/// Carries the pot total and the bettor's balance alongside the bet, so one message
			/// reports both sides of the bet.
			/// </summary>
			public const Byte Code = 6;

			// extended data
			public string bettingPlayerName;
			public double playerBalance;
			public string betType;
			public double betAmount; // actual bet amount until now
			public double potAmount;


			// constructors
			public BetPlacedMessage()
				: base()
			{
			}

			public BetPlacedMessage(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{
			}


			public override byte code { get { return BetPlacedMessage.Code; } }

			#region Base overrides

			public override Dictionary<Byte, Object> GetParameters()
			{
				Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();


				parameters.Add( 0, this.bettingPlayerName );
				parameters.Add( 1, this.playerBalance );
				parameters.Add( 2, this.betType );
				parameters.Add( 3, this.betAmount );
				parameters.Add( 4, this.potAmount );


				return parameters;
			}

			/// <summary>
			/// Strict reads in key order 0 to 4, matching GetParameters one for one.
			/// </summary>
			public override void SetParameters(ref Dictionary<Byte, Object> parameters)
			{
				this.bettingPlayerName = (string) parameters[ 0 ];
				this.playerBalance = (double) parameters[ 1 ];
				this.betType = (string) parameters[ 2 ];
				this.betAmount = (double) parameters[ 3 ];
				this.potAmount = (double) parameters[ 4 ];
			}

			#endregion
		}

		// Server -> Client show down message
		public class ShowdownMessage: GameMessage
		{
			public const Byte Code = 7;

			// extended data
			public bool finalShowdown;
			public double updatedPotAmount;
			public string winnerPlayer;
			public string loserPlayer;
			public byte[] winnerCards;
			public byte[] loserCards;
			public string winnerHandRank;
			public string loserHandRank;


			// constructors
			public ShowdownMessage()
				: base()
			{
			}

			public ShowdownMessage(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{
			}


			public override byte code { get { return ShowdownMessage.Code; } }

			#region Base overrides

			/// <summary>
			/// Key order differs from field order: finalShowdown is declared first but written last
			/// under key 7, so these key numbers and the ones in SetParameters, not the
			/// declarations, fix the layout.
			/// </summary>
			public override Dictionary<Byte, Object> GetParameters()
			{
				Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();


				parameters.Add( 0, this.updatedPotAmount );
				parameters.Add( 1, this.winnerPlayer );
				parameters.Add( 2, this.loserPlayer );
				parameters.Add( 3, this.winnerCards );
				parameters.Add( 4, this.loserCards );
				parameters.Add( 5, this.winnerHandRank );
				parameters.Add( 6, this.loserHandRank );
				parameters.Add( 7, this.finalShowdown );


				return parameters;
			}

			/// <summary>
			/// Mirrors GetParameters key for key; reordering the field declarations changes nothing
			/// on the wire, but renumbering a key in only one of the two methods breaks decoding.
			/// </summary>
			public override void SetParameters(ref Dictionary<Byte, Object> parameters)
			{
				this.updatedPotAmount = (double) parameters[ 0 ];
				this.winnerPlayer = (string) parameters[ 1 ];
				this.loserPlayer = (string) parameters[ 2 ];
				this.winnerCards = (byte[]) parameters[ 3 ];
				this.loserCards = (byte[]) parameters[ 4 ];
				this.winnerHandRank = (string) parameters[ 5 ];
				this.loserHandRank = (string) parameters[ 6 ];
				this.finalShowdown = (bool) parameters[ 7 ];
			}

			#endregion
		}

		// Server -> Client winner result message
		public class WinnerMessage: GameMessage
		{
			public const Byte Code = 8;

			// extended data
			public string winnerPlayer;
			public double winAmount;
			public string winBy;
			public double comissionAmount;


			// constructors
			public WinnerMessage()
				: base()
			{
			}

			public WinnerMessage(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{
			}


			public override byte code { get { return WinnerMessage.Code; } }

			#region Base overrides

			public override Dictionary<Byte, Object> GetParameters()
			{
				Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();


				parameters.Add( 0, this.winnerPlayer );
				parameters.Add( 1, this.winAmount );
				parameters.Add( 2, this.winBy );
				parameters.Add( 3, this.comissionAmount );


				return parameters;
			}

			/// <summary>
			/// Strict reads of keys 0 to 3; winBy is a free string copied as sent.
			/// </summary>
			public override void SetParameters(ref Dictionary<Byte, Object> parameters)
			{
				this.winnerPlayer = (string) parameters[ 0 ];
				this.winAmount = (double) parameters[ 1 ];
				this.winBy = (string) parameters[ 2 ];
				this.comissionAmount = (double) parameters[ 3 ];
			}

			#endregion
		}

		// Server -> Client restart game message
		public class GameRestartMessage: GameMessage
		{
			/// <summary>
			/// remainingSeconds is a byte, so the countdown it can carry tops out at 255 seconds.
			/// </summary>
			public const Byte Code = 12;

			// extended data
			public byte remainingSeconds;


			// constructors
			public GameRestartMessage()
				: base()
			{
			}

			public GameRestartMessage(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{
			}


			public override byte code { get { return GameRestartMessage.Code; } }

			#region Base overrides

			public override Dictionary<Byte, Object> GetParameters()
			{
				Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();


				parameters.Add( 0, this.remainingSeconds );


				return parameters;
			}

			public override void SetParameters(ref Dictionary<Byte, Object> parameters)
			{
				// Unboxing requires byte; a seconds value boxed as int throws here.
				this.remainingSeconds = (byte) parameters[ 0 ];
			}

			#endregion
		}

		// Server -> Client balance update message
		public class BalanceUpdateMessage : GameMessage
		{
			public const Byte Code = 13;

			// extended data
			public string[] usernames;
			/// <summary>
			/// Two separate array pairs are sent, usernames with balances under keys 0 and 1 and
			/// players with amounts under 2 and 3; one pair's length need not match the other's,
			/// and neither pair is checked here.
			/// </summary>
			public double[] balances;
			public string[] players;
			public double[] amounts;


			// constructors
			public BalanceUpdateMessage()
				: base()
			{
			}

			public BalanceUpdateMessage(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{
			}


			public override byte code { get { return BalanceUpdateMessage.Code; } }

			#region Base overrides

			public override Dictionary<Byte, Object> GetParameters()
			{
				Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();


				parameters.Add( 0, this.usernames );
				parameters.Add( 1, this.balances );
				parameters.Add( 2, this.players );
				parameters.Add( 3, this.amounts );


				return parameters;
			}

			public override void SetParameters(ref Dictionary<Byte, Object> parameters)
			{
				this.usernames = (string[]) parameters[ 0 ];
				this.balances = (double[]) parameters[ 1 ];
				this.players = (string[]) parameters[ 2 ];
				this.amounts = (double[]) parameters[ 3 ];
			}

			#endregion
		}

		// Server <-> Client take seat request message
		public class TakeSeatRequest : GameMessage
		{
			/// <summary>
			/// Code 14, the highest code in this group.
			/// </summary>
			public const Byte Code = 14;

			// extended data
			public byte preferredSeat = 255;


			// constructors
			public TakeSeatRequest()
				: base()
			{
			}

			public TakeSeatRequest(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{
			}


			public override byte code { get { return TakeSeatRequest.Code; } }

			#region Base overrides

			public override Dictionary<Byte, Object> GetParameters()
			{
				Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();


				parameters.Add( 0, this.preferredSeat );


				return parameters;
			}

			public override void SetParameters(ref Dictionary<Byte, Object> parameters)
			{
				// The fallback 255 matches the field initializer, so a missing key 0 leaves
				// preferredSeat exactly as on a new instance.
				this.preferredSeat = GameMessage.TryGetValue<byte>( ref parameters, 0, 255 );
			}

			#endregion
		}

		#endregion


		#region Private Server <-> Client Lobby messages

		/// <summary>
		/// Starts the private-table group, whose codes begin again at 0.
		/// </summary>
		public class CreatePrivateTableRequest: GameMessage
		{
			public const Byte Code = 0;

			// extended data
			public string tableName;
			public double bootAmount;
			public byte variationCode;


			// constructors
			public CreatePrivateTableRequest()
				: base()
			{
			}

			public CreatePrivateTableRequest(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{
			}


			public override byte code { get { return CreatePrivateTableRequest.Code; } }

			#region Base overrides

			public override Dictionary<Byte, Object> GetParameters()
			{
				Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();


				parameters.Add( 0, this.tableName );
				parameters.Add( 1, this.bootAmount );
				parameters.Add( 2, this.variationCode );


				return parameters;
			}

			/// <summary>
			/// Every read is lenient: an empty dictionary yields an empty name, boot 0 and
			/// variation 0.
			/// </summary>
			public override void SetParameters(ref Dictionary<Byte, Object> parameters)
			{
				this.tableName 	= GameMessage.TryGetValue<string>( ref parameters, 0, string.Empty);
				this.bootAmount = GameMessage.TryGetValue<double>( ref parameters, 1, 0);
				this.variationCode = GameMessage.TryGetValue<byte>( ref parameters, 2, 0);
			}

			#endregion
		}

		/// <summary>
		/// Same keys and types as GetPrivateTableResponse (success, msg, tableIID at 0 to 2); only
		/// the code differs.
		/// </summary>
		public class CreatePrivateTableResponse: GameMessage
		{
			public const Byte Code = 1;

			// extended data
			public bool success;
			public string msg;
			public short tableIID;


			// constructors
			public CreatePrivateTableResponse()
				: base()
			{
			}

			public CreatePrivateTableResponse(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{
			}


			public override byte code { get { return CreatePrivateTableResponse.Code; } }

			#region Base overrides

			public override Dictionary<Byte, Object> GetParameters()
			{
				Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();


				parameters.Add( 0, this.success );
				parameters.Add( 1, this.msg );
				parameters.Add( 2, this.tableIID );


				return parameters;
			}

			public override void SetParameters(ref Dictionary<Byte, Object> parameters)
			{
				// Missing keys fall back to success true and tableIID -1, while a new instance
				// starts with false and 0. Decoding an empty dictionary therefore gives a
				// different result than constructing the message.
				this.success 	= GameMessage.TryGetValue<bool>( ref parameters, 0, true);
				this.msg 		= GameMessage.TryGetValue<string>( ref parameters, 1, string.Empty);
				this.tableIID 	= GameMessage.TryGetValue<short>( ref parameters, 2, -1);
			}

			#endregion
		}

		/// <summary>
		/// Carries only the table name, read leniently as an empty string when key 0 is absent.
		/// </summary>
		public class GetPrivateTableRequest: GameMessage
		{
			public const Byte Code = 2;

			// extended data
			public string tableName;


			// constructors
			public GetPrivateTableRequest()
				: base()
			{
			}

			public GetPrivateTableRequest(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{
			}


			public override byte code { get { return GetPrivateTableRequest.Code; } }

			#region Base overrides

			public override Dictionary<Byte, Object> GetParameters()
			{
				Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();


				parameters.Add( 0, this.tableName );


				return parameters;
			}

			public override void SetParameters(ref Dictionary<Byte, Object> parameters)
			{
				this.tableName 	= GameMessage.TryGetValue<string>( ref parameters, 0, string.Empty);
			}

			#endregion
		}

		public class GetPrivateTableResponse: GameMessage
		{
			public const Byte Code = 3;

			// extended data
			public bool success;
			public string msg;
			public short tableIID;


			// constructors
			public GetPrivateTableResponse()
				: base()
			{
			}

			public GetPrivateTableResponse(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{
			}


			public override byte code { get { return GetPrivateTableResponse.Code; } }

			#region Base overrides

			public override Dictionary<Byte, Object> GetParameters()
			{
				Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();


				parameters.Add( 0, this.success );
				parameters.Add( 1, this.msg );
				parameters.Add( 2, this.tableIID );


				return parameters;
			}

			public override void SetParameters(ref Dictionary<Byte, Object> parameters)
			{
				// Same fallbacks as CreatePrivateTableResponse: success true, empty msg and
				// tableIID -1.
				this.success 	= GameMessage.TryGetValue<bool>( ref parameters, 0, true);
				this.msg 		= GameMessage.TryGetValue<string>( ref parameters, 1, string.Empty);
				this.tableIID 	= GameMessage.TryGetValue<short>( ref parameters, 2, -1);
			}

			#endregion
		}

		/// <summary>
		/// Code 0 again, shared with the first message of each other group. This class overrides
		/// only code here.
		/// </summary>
		public class BotsReportMessage: GameMessage
		{
			public const Byte Code = 0;

			// extended data
			public List<string> botsName 	= new List<string>();
			/// <summary>
			/// These four lists start empty rather than null and are separate collections with no
			/// shared length check.
			/// </summary>
			public List<double> botsBalance = new List<double>();
			public List<int> botsPlayedGames = new List<int>();
			public List<int> botsWonGames 	= new List<int>();


			public double totalAmountWithdrawn;
			public double totalBalance;


			// constructors
			public BotsReportMessage()
				: base()
			{
			}

			public BotsReportMessage(ref Dictionary<Byte, Object> parameters)
				: base(ref parameters)
			{
			}


			public override byte code { get { return BotsReportMessage.Code; } }

		}

		#endregion
	}
}
