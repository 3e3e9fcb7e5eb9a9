/*
 * Holds the signed-in player's profile, balance and experience as static observables that
 * interface components watch. Plain static properties read and write each observable's Value.
 * After Init subscribes, server pushes for the users component are decoded into their message type
 * and copied into these values. Reset writes empty and zero values back.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserInfo 
{
    /// <summary>
    /// A plain int rather than an observable, so no component hears when it changes; Reset sets it
    /// back to 0.
    /// </summary>
    public static int userId;
    public static string username
    {
        get => Username.Value;
        set => Username.Value = value;
    }

    public static string email
    {
        get => Email.Value;
        set => Email.Value = value;
    }

    public static string avatarId
    {
        get => AvatarId.Value;
        set => AvatarId.Value = value;
    }

    /// <summary>
    /// TryParse leaves 0 when parsing fails. For example, "12" gives 12, while an empty or
    /// non-numeric id gives 0, which UserAvatarImage then uses as its sprite index.
    /// </summary>
    public static int avatarIdParsed
    {
        get
        {
            int.TryParse(avatarId, out int id);
            return id;
        }
    }
    
    public static double balance
    {
        get => Balance.Value;
        set => Balance.Value = value;
    }

	public static int level
	{
		get => Level.Value;
		set => Level.Value = value;
	}

	public static int xp
	{
		get => XP.Value;
		set => XP.Value = value;
	}

	public static int lastXp
	{
		get => LastXP.Value;
		set => LastXP.Value = value;
	}

	public static int nextXP
	{
		get => NextXP.Value;
		set => NextXP.Value = value;
	}

	public static int gamesPlayed
	{
		get => GamesPlayed.Value;
		set => GamesPlayed.Value = value;
	}

	public static int gamesWon
	{
		get => GamesWon.Value;
		set => GamesWon.Value = value;
	}

	/// <summary>
	/// Subscribers hold these exact instances, so assigning a new observable to a field would leave
	/// them listening to the old one.
	/// </summary>
	public static ObservableString Username = new ObservableString(string.Empty);
    public static ObservableString Email = new ObservableString(string.Empty);
    public static ObservableString AvatarId = new ObservableString(string.Empty);
    public static ObservableDouble Balance = new ObservableDouble(0);
	public static ObservableInt Level = new ObservableInt(0);
	public static ObservableInt XP = new ObservableInt(0);
	public static ObservableInt LastXP = new ObservableInt(0);
	public static ObservableInt NextXP = new ObservableInt(0);
	public static ObservableInt GamesPlayed = new ObservableInt(0);
	public static ObservableInt GamesWon = new ObservableInt(0);
	
	/// <summary>
	/// Each call adds another handler, so call it once; otherwise every update is decoded and
	/// applied again per extra call.
	/// </summary>
	public static void Init()
	{
		PhotonConnection.EventReceived += PhotonConnection_EventReceived;
	}
	private static void PhotonConnection_EventReceived(byte compCode, short instance, byte msgCode, Dictionary<byte, object> parameters)
	{
		// Every component's events share this stream, so only the users component passes. Message
		// codes without a case fall through the switch and are ignored.
		if (compCode != ((byte)ComponentCodes.Users) ) return;
	

			
		switch (msgCode)
		{
		
            case UsersStatics.Messages.ProfileUpdate.Code: // 3
					
				UsersStatics.Messages.ProfileUpdate updateMessage = 
					new UsersStatics.Messages.ProfileUpdate(ref parameters);

				if (updateMessage.username.IsNotEmpty())
					username = updateMessage.username;
				
				if (updateMessage.avatar.IsNotEmpty())
					avatarId = updateMessage.avatar;
				
				if (updateMessage.email.IsNotEmpty())
					email = updateMessage.email;
				
				break;
				
				
			case UsersStatics.Messages.XpUpdate.Code: // 6
					
				UsersStatics.Messages.XpUpdate xpMessage = 
					new UsersStatics.Messages.XpUpdate(ref parameters);

				// All six values are overwritten on every message, so zeros sent by the server
				// clear them.
				xp = xpMessage.xp;
				level = xpMessage.level;
				lastXp = xpMessage.lastXp;
				nextXP = xpMessage.nextXp;
				gamesPlayed = xpMessage.gamesPlayed;
				gamesWon = xpMessage.gamesWon;
				
				break;
			
			
			case UsersStatics.Messages.BalanceUpdate.Code: // 7
					
				UsersStatics.Messages.BalanceUpdate balanceMessage = 
					new UsersStatics.Messages.BalanceUpdate(ref parameters);

				balance = balanceMessage.balance;
				
				break;
				
		}
		
		
	}

	public static void Reset()
    {
        userId = 0;
        username = string.Empty;
        email = string.Empty;
        avatarId = string.Empty;
        balance = 0;
		level = 0;
		xp = 0;
		lastXp = 0;
		nextXP = 0;
		gamesPlayed = 0;
		gamesWon = 0;
    }
}
