/*
 * Client side of one Teen Patti table. It joins the table component over PhotonConnection using
 * the room name that RequestGameStart left in GameTableRequest.lastRequest. It turns each server
 * message into changes of observable fields and per-seat values, and sends seat, bet, see and
 * leave requests. Once the player list arrives, seats are rotated so that seats[0] is the local
 * user's seat when that user is seated. Card slots hold -2 for no card, -1 for a card back, and a
 * card value once revealed. Showdown and side show results go out through events.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using static ServerApplication.GameStatics.Messages;
using System;
using System.Collections;
using System.Collections.Generic;
using static TeenPatti.Messages;
using ServerApplication;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameTable : MonoBehaviour {
    [Header("Table Info")]
    public ObservableBool isPrivate = new ObservableBool(false);
    public ObservableString tableName = new ObservableString(string.Empty);
    public ObservableInt gameMode = new ObservableInt(0);
    public ObservableString moneyType = new ObservableString(string.Empty);
    public ObservableDouble bootValue = new ObservableDouble(0.0);
    public ObservableDouble chaalLimit = new ObservableDouble(0.0);
    public ObservableDouble potLimit = new ObservableDouble(0.0);
    /// <summary>
    /// Seconds; OnTurnMessage compares the seconds already elapsed in a turn against it.
    /// </summary>
    public int turnTime = 15;
    /// <summary>
    /// Sizes the per-server-seat arrays built from each player list, and stays 5 until table
    /// details arrive.
    /// </summary>
    public int maxPlayers = 5;
    [Header("Game")]
    public ObservableInt restartsIn = new ObservableInt(0);
    public ObservableDouble potAmount = new ObservableDouble(0.0);
    public ObservableBool cardsDistributed = new ObservableBool(false);
    [Header("Players")]
    public List<GameSeat> seats = new List<GameSeat>();
    public Transform potTransform;
    public Transform dealerTransform;
    public FlyingChips flyingChips;
    /// <summary>
    /// Maps each on-screen seat to a server seat index, rotated so the local player comes first.
    /// </summary>
    private int[] localIndexes;
    private bool showRequested;
    public SFSObject lastReceivedCards;
    public event Action<SideshowData> Sideshow;
    public event Action<ShowdownData> Showdown;
    public event Action<string, float> NewNotification;
    /// <summary>
    /// Names from the previous player list, empty strings included, used to spot newcomers to
    /// welcome.
    /// </summary>
    private List<string> oldPlayersName = new List<string>();
    [Header("UI")]
    public PopUp serverPopup;
    public PopUp gamePopup;
    public LoadingIndicator loadingIndicator;

    private void OnEnable() {
        OnEnablePhoton();
    }

    private void OnDisable() {
        OnDisablePhoton();
    }

    /// <summary>
    /// Only the room name is checked here. The join happens when the game scene's GameTable is
    /// enabled and reads lastRequest, and the name must parse as a short there.
    /// </summary>
    public static bool RequestGameStart(string roomName, bool isPrivate) {
        if (string.IsNullOrEmpty(roomName)) return false;
        GameTableRequest.lastRequest.roomName = roomName;
        GameTableRequest.lastRequest.isPrivate = isPrivate;
        SceneManager.LoadScene(GameInfo.gameScene);
        return true;
    }

    public void TakeSeat(int seatIndex) {
        print("TakeSeat " + seatIndex);
        TakeSeatPhoton(seatIndex);
    }

    /// <summary>
    /// Blind and Chaal send the same message and differ only in amount, since PlaceBetPhoton
    /// forwards no bet type besides the two show flags.
    /// </summary>
    public void PlaceBlind(double amt) {
        PlaceBetPhoton("Blind", amt);
    }

    public void PlaceChaal(double amt) {
        PlaceBetPhoton("Chaal", amt);
    }

    public void ReqestSideShow(double amt) {
        PlaceBetPhoton("sideShow", amt);
    }

    public void RequestShow(double amt) {
        PlaceBetPhoton("Show", amt);
    }

    /// <summary>
    /// Sends a zero amount, which PlaceBetPhoton lets through only for "Packed" and which
    /// OnBetPlacedMessage reads back as a pack.
    /// </summary>
    public void Pack() {
        PlaceBetPhoton("Packed", 0f);
    }

    public void SeeCards() {
        // The local player's turn is cleared before the see request goes out; a later turn message
        // sets it again with the seen-card bet range.
        seats[0].hasTurn.Value = false;
        SeeCardsPhoton();
    }

    public void SwitchTable() {
        // The result comes back through OnSwitch or OnSwitchFail; the indicator entry added next
        // is removed here only on failure.
        TableMenu.QuickMatchRequest(gameMode.Value, moneyType.Value, OnSwitch, OnSwitchFail);
        loadingIndicator.AddProccess("switch", "Finding table...");
    }

    private void OnSwitch(string table) {
        // Getting the current room back counts as no other table being free.
        if (table.Equals(GameTableRequest.lastRequest.roomName)) {
            OnSwitchFail("No tables Available");
            return;
        }
        // Reloading the game scene tears down this component, whose OnDisable leaves the current
        // table before the new one is joined.
        RequestGameStart(table, false);
    }

    private void OnSwitchFail(string error) {
        loadingIndicator.RemoveProccess("switch");
        Toast.Show("No tables Available!");
    }

    public void LeaveGame() {
        // LeaveGamePhoton clears tableIId, so the OnDisable that runs when the lobby replaces this
        // scene sends no second leave message.
        LeaveGamePhoton();
        SceneManager.LoadScene(GameInfo.lobbyScene);
    }

    /// <summary>
    /// Animates dealing. Every slot is first cleared to -2, then three rounds give each playing
    /// seat one card back (-1) every 0.3 s, starting with the seat after the dealer. With 5 seats
    /// and the dealer at index 2, dealerSeat is 3 and the order is 3, 4, 0, 1, 2; with no dealer it
    /// starts at 0.
    /// </summary>
    private IEnumerator PlayerCardsDistribution() {
        int dealerSeat = 0;
        for (int i = 0; i < seats.Count; i++) {
            if (seats[i].isDealer.Value) {
                dealerSeat = i + 1;
                break;
            }
        }

        Debug.Log("dealerSeat " + dealerSeat);

        for (int i = 0; i < seats.Count; i++) {
            for (int j = 0; j < 3; j++) {
                seats[i].cards[j].Value = -2;
            }
        }

        float tt = 0f;
        for (int round = 0; round < 3; round++) {
            for (int i = 0; i < seats.Count; i++) {
                if (seats[(dealerSeat + i) % seats.Count].isPlayer.Value) {
                    tt += .3f;
                    yield return new WaitForSeconds(.3f);
                    // A slot that already holds a card value, such as one set by a see response
                    // during the animation, is not turned back into a card back.
                    if (seats[(dealerSeat + i) % seats.Count].cards[round].Value < 0) {
                        seats[(dealerSeat + i) % seats.Count].cards[round].Value = -1;
                    }
                    AudioPlayer.PlaySFX("CardsDistribution");
                }
            }
        }
    }

    private Delayed.Action recusriveWaitStatus;
    /// <summary>
    /// Each call lowers restartsIn by one and queues the next call through Delayed.Action with a 1f
    /// delay, until the next step would reach 0. From 3 it gives 2 at once, then 1, then 0 with no
    /// further call; setting restartsIn to 0 elsewhere ends the chain at its next call.
    /// </summary>
    private void RecusriveWaitStatus() {
        if (restartsIn.Value - 1 > 0) {
            restartsIn.Value = restartsIn.Value - 1;
            recusriveWaitStatus = new Delayed.Action(RecusriveWaitStatus, 1f);
        }
        else {
            restartsIn.Value = 0;
        }
    }

    public void Notify(string msg, float time = 3) {
        NewNotification?.Invoke(msg, time);
    }

    private void SetDealer(int id) {
        // A zero id is swapped for 999999 before matching, so seats whose id is 0 are not marked
        // dealer by it.
        if (id == 0) id = 999999;

        for (int i = 0; i < seats.Count; i++) {
            seats[i].isDealer.Value = id == seats[i].id.Value;
        }
    }

    private string dealerName;
    /// <summary>
    /// The name is also kept for IsDealer when a later player list rebuilds the seats. The match
    /// here ignores case, but IsDealer is case-sensitive. An empty name (no dealer) marks no seat,
    /// as the empty seats' names are empty too.
    /// </summary>
    private void SetDealer(string username) {
        dealerName = username;
        for (int i = 0; i < seats.Count; i++) {
            seats[i].isDealer.Value = username.Length > 0 && username.Equals(seats[i].username.Value, StringComparison.OrdinalIgnoreCase);
        }
    }

    private bool IsDealer(string username) {
        return dealerName.Length > 0 && dealerName.Equals(username);
    }

    /// <summary>
    /// Splits on commas and puts -1 in place of any part that is not an integer: "4,x,7" gives [4,
    /// -1, 7].
    /// </summary>
    private int[] SplitToIntArray(string s) {
        string[] sp = s.Split(',');
        int[] ints = new int[sp.Length];
        for (int i = 0; i < sp.Length; i++) {
            try {
                ints[i] = int.Parse(sp[i]);
            } catch { ints[i] = -1; }
        }
        return ints;
    }

    /// <summary>
    /// Case-insensitive; returns the first matching seat, or null when no seat has the name.
    /// </summary>
    public GameSeat FindSeat(string username) {
        for (int i = 0; i < seats.Count; i++) {
            if (seats[i].username.Value.Equals(username, StringComparison.OrdinalIgnoreCase)) return seats[i];
        }
        return null;
    }

    #region Photon

    /// <summary>
    /// Handlers are attached before the join request is sent, so the messages that follow the join
    /// find them in place.
    /// </summary>
    private void OnEnablePhoton() {
        PhotonConnection.EventReceived += PhotonConnection_EventReceived;
        PhotonConnection.StatusChanged += PhotonConnection_StatusChanged;
        JoinLastRequestedGamePhoton();
    }

    private void OnDisablePhoton() {
        PhotonConnection.EventReceived -= PhotonConnection_EventReceived;
        PhotonConnection.StatusChanged -= PhotonConnection_StatusChanged;
        LeaveGamePhoton();
    }

    private void PhotonConnection_StatusChanged(bool connected) {
        if (!connected) {
            // While disconnected, LeaveGamePhoton returns at once, so this button only loads the
            // lobby.
            serverPopup.Show("Connection Lost!", "Connection with server was interrupted.\nPlease login again.", "Login", LeaveGame);
        }
    }

    /// <summary>
    /// Only messages for the table component, which every request here also targets, are handled;
    /// the message code picks the parser.
    /// </summary>
    private void PhotonConnection_EventReceived(byte compCode, short iid, byte msgCode, Dictionary<byte, object> parameters) {
        if (compCode != GameStatics.Components.TeenPattiTable) return;

        switch (msgCode) {
            case TableDetailsMessage.Code:
                OnTableDetailsMessage(new TableDetailsMessage(ref parameters));
                break;
            case NewGameStartedMessage.Code:
                OnNewGameStartedMessage(new NewGameStartedMessage(ref parameters));
                break;
            case TablePlayersDetailsMessage.Code:
                OnTablePlayersDetailsMessage(new TablePlayersDetailsMessage(ref parameters));
                break;
            case BootDeductMessage.Code:
                OnBootDeductMessage(new BootDeductMessage(ref parameters));
                break;
            case CardsDistributedMessage.Code:
                OnCardsDistributedMessage(new CardsDistributedMessage(ref parameters));
                break;
            case PlayerSeeResponse.Code:
                OnPlayerSeeResponse(new PlayerSeeResponse(ref parameters));
                break;
            case TurnMessage.Code:
                OnTurnMessage(new TurnMessage(ref parameters));
                break;
            case BetPlacedMessage.Code:
                OnBetPlacedMessage(new BetPlacedMessage(ref parameters));
                break;
            case ShowdownMessage.Code:
                OnShowdownMessage(new ShowdownMessage(ref parameters));
                break;
            case WinnerMessage.Code:
                OnWinnerMessage(new WinnerMessage(ref parameters));
                break;
            case GameRestartMessage.Code:
                OnGameRestartMessage(new GameRestartMessage(ref parameters));
                break;
            case BalanceUpdateMessage.Code:
                // After the rotation in OnTablePlayersDetailsMessage, seats[0] holds the local
                // user. Only the first balance in the message is applied, and only when that seat
                // is marked as the local player's.
                if (seats[0].isMine.Value) {
                    seats[0].amount.Value = new BalanceUpdateMessage(ref parameters).balances[0];
                }
                break;
        }
    }

    private void OnTableDetailsMessage(TableDetailsMessage msg) {
        print("OnTableDetailsMessage");
        CancelInvoke("OnInfoTimeout");
        gamePopup.Hide();
        Notify("Room Joined!", 3f);
        // Privacy and money type are fixed here rather than read from the message.
        isPrivate.Value = false;
        tableName.Value = msg.tableName;
        gameMode.Value = msg.variationCode;
        chaalLimit.Value = msg.maxBet;
        moneyType.Value = "Real Money";
        bootValue.Value = msg.bootAmount;
        potLimit.Value = msg.maxPot;
        turnTime = msg.turnTime;
        maxPlayers = msg.maxPlayers;
        potAmount.Value = msg.potAmount;
        cardsDistributed.Value = msg.gameRunning;
        // Slots become card backs (-1) for seats already playing in a running round and -2
        // otherwise; the players list applies the same card-back rule to seats it marks as
        // playing.
        for (int i = 0; i < seats.Count; i++) {
            for (int j = 0; j < seats[i].cards.Length; j++) {
                if (cardsDistributed.Value && seats[i].isPlayer.Value) {
                    seats[i].cards[j].Value = -1;
                } else {
                    seats[i].cards[j].Value = -2;
                }
            }
        }
        SetDealer(msg.currentDealer);
    }

    private void TableDetailsTimeout() {
        gamePopup.Show("Oops!", "There was a problem loading this table.\nPlease try again.", "Exit", LeaveGamePhoton);
    }

    private void OnNewGameStartedMessage(NewGameStartedMessage msg) {
        print("OnNewGameStartedMessage");
        potAmount.Value = 0;
        cardsDistributed.Value = false;
        for (int i = 0; i < seats.Count; i++) {
            // Every occupied seat joins the new round, and packed and seen states from the last
            // round are cleared.
            seats[i].isPlayer.Value = !seats[i].isEmpty.Value;
            seats[i].isPacked.Value = false;
            seats[i].hasSeenCards.Value = false;
        }
        SetDealer(msg.dealerName);
    }

    private void OnTablePlayersDetailsMessage(TablePlayersDetailsMessage msg) {
        print("OnTablePlayersDetailsMessage");
        // These arrays are indexed by server seat, so every entry of msg.seatIndexes must be below
        // maxPlayers.
        string[] usernames = new string[maxPlayers];
        bool[] isPlaying = new bool[maxPlayers];
        string[] avatars = new string[maxPlayers];
        double[] balances = new double[maxPlayers];

        List<string> packedPlayers = new List<string>();

        for (int i = 0; i < msg.seatIndexes.Length; i++) {
            usernames[msg.seatIndexes[i]] = msg.usernames[i];
            isPlaying[msg.seatIndexes[i]] = msg.isPlaying[i];
            avatars[msg.seatIndexes[i]] = msg.avatars[i];
            balances[msg.seatIndexes[i]] = msg.balances[i];
            // Packed state is kept by name, so it can be matched once the seats are rotated.
            if (msg.isPacked[i]) {
                packedPlayers.Add(msg.usernames[i]);
            }
        }

        for (int i = 0; i < usernames.Length; i++) {
            if (usernames[i] == null) usernames[i] = string.Empty;
        }
        for (int i = 0; i < avatars.Length; i++) {
            if (avatars[i] == null) avatars[i] = string.Empty;
        }

        // Skipped on the first list so the local player's own join doesn't raise welcome toasts.
        // Empty seats ("") are not welcomed.
        if (oldPlayersName.Count > 0) {
            for (int i = 0; i < usernames.Length; i++) {
                if (usernames[i].Length > 0 && !oldPlayersName.Contains(usernames[i])) {
                    Notify(string.Format("Welcome {0} to the table!", usernames[i]), 3f);
                }
            }
        }
        oldPlayersName.Clear();
        oldPlayersName.AddRange(usernames);

        // With 5 server seats and the local user at seat 3, localIndexes becomes [3, 4, 0, 1, 2].
        // If the user is not in the list, index stays 0 and the seats are not rotated.
        int numPeers = usernames.Length;
        localIndexes = new int[numPeers];
        int index = 0;
        for (int i = 0; i < numPeers; i++) {
            if (usernames[i].Equals(UserInfo.username, StringComparison.OrdinalIgnoreCase)) {
                index = i;
                break;
            }
        }

        for (int i = 0; i < numPeers; i++) {
            localIndexes[i] = (index + i) % numPeers;
        }

        // Only as many seats as both the list and the scene have are filled; extra scene seats
        // keep their old values.
        for (int i = 0; i < numPeers && i < seats.Count; i++) {
            seats[i].isEmpty.Value = string.IsNullOrEmpty(usernames[localIndexes[i]]);
            seats[i].isMine.Value = !string.IsNullOrEmpty(usernames[localIndexes[i]]) && usernames[localIndexes[i]].Equals(UserInfo.username, StringComparison.OrdinalIgnoreCase);
            seats[i].username.Value = usernames[localIndexes[i]];
            seats[i].avatarId.Value = avatars[localIndexes[i]];
            seats[i].isPlayer.Value = isPlaying[localIndexes[i]];
            seats[i].amount.Value = balances[localIndexes[i]];
            seats[i].isPacked.Value = packedPlayers.Contains(seats[i].username.Value);
            // IsDealer compares against the name kept by the last SetDealer(string) call, so the
            // dealer mark follows the player when seats move.
            seats[i].isDealer.Value = IsDealer(seats[i].username.Value);

            // Mid-round, seats playing the round get card backs for slots not yet shown; empty
            // seats and those waiting for the next round get none.
            if (cardsDistributed.Value && seats[i].isPlayer.Value) {
                for (int j = 0; j < seats[i].cards.Length; j++) {
                    if (seats[i].cards[j].Value < -1) {
                        seats[i].cards[j].Value = -1;
                    }
                }
            }
        }
    }

    private void OnBootDeductMessage(BootDeductMessage msg) {
        print("OnBootDeductMessage");

        // Zeroing restartsIn ends the RecusriveWaitStatus countdown at its next call.
        restartsIn.Value = 0;
        Notify("Collecting Boot!", 3f);
        for (int i = 0; i < seats.Count; i++) {
            // Each playing seat sends a boot-sized chip stack to the pot; the pot total itself
            // comes from the server.
            if (flyingChips != null && seats[i].isPlayer.Value) {
                flyingChips.New(Extensions.ToFormattedString(bootValue.Value, true, false), seats[i].seatTransform, potTransform);
            }
        }
        potAmount.Value = msg.updatedPotAmount;
        AudioPlayer.PlaySFX("BootCollection");
    }

    private void OnCardsDistributedMessage(CardsDistributedMessage msg) {
        print("OnCardsDistributedMessage");
        // Restarting by name replays the animation from the first card if a previous one is still
        // running. The flag below is set at once, before the animation ends.
        StopCoroutine("PlayerCardsDistribution");
        StartCoroutine("PlayerCardsDistribution");
        cardsDistributed.Value = true;
    }

    private void OnPlayerSeeResponse(PlayerSeeResponse msg) {
        GameSeat player = FindSeat(msg.playerName);
        // Any player's see marks that seat as seen, but card values are applied only to the local
        // player's seat and only when their count matches its slots.
        if (player) {
            AudioPlayer.PlaySFX("See");
            player.hasSeenCards.Value = true;
            if (msg.cards != null && msg.cards.Length > 0 && player.isMine.Value) {
                byte[] cards = msg.cards;
                if (cards.Length == player.cards.Length) {
                    for (int i = 0; i < cards.Length; i++) {
                        player.cards[i].Value = cards[i];
                    }
                }
            }
        }
    }

    private void OnTurnMessage(TurnMessage msg) {
        int turnTimer = 0;
        try {
            // Seconds already elapsed since the server started the turn, clamped to 0; if the time
            // string fails to parse, the value stays 0.
            turnTimer = (int)DateTime.UtcNow.Subtract(DateTime.Parse(msg.turnStartTimeGMT)).TotalSeconds;
            if (turnTimer < 0) turnTimer = 0;
        } catch { }
        GameSeat player = FindSeat(msg.turnPlayerName);
        bool isBlind = false;
        if (player != null) {
            isBlind = !player.hasSeenCards.Value;
        }
        bool isChaal = !isBlind;
        // A turn name with no matching seat gets no side show.
        bool canSideShow = msg.canSideShow && player != null && player.hasSeenCards.Value;
        bool canRequestShow = msg.canShow;
        bool isMyTurn = true;
        double currentBet = msg.currentBet;
        // A blind bet ranges from the current bet to twice it, and a chaal bet from twice to four
        // times it. With currentBet 10, blind allows 10 to 20 and chaal 20 to 40.
        double minBet = isBlind ? currentBet : currentBet * 2.0;
        double maxBet = isBlind ? currentBet * 2.0 : currentBet * 4.0;
        // A zero current bet turns off betting, but the turn highlight and the show flags are
        // still set below.
        if (currentBet == 0) {
            isMyTurn = false;
            isBlind = false;
            isChaal = false;
        }
        for (int i = 0; i < seats.Count; i++) {
            // Only the named seat gets the turn, and only while the elapsed time is below
            // turnTime. A turn already 15 s old with turnTime 15 leaves every seat without one.
            if (seats[i].username.Value.Equals(msg.turnPlayerName, StringComparison.OrdinalIgnoreCase) && turnTimer < turnTime) {
                seats[i].canBet.Value = isMyTurn;
                seats[i].canPlayBlind.Value = isBlind;
                seats[i].canPlayChaal.Value = isChaal;
                seats[i].canSideshow.Value = canSideShow;
                seats[i].canShow.Value = canRequestShow;
                seats[i].minBetAmount.Value = minBet;
                seats[i].maxBetAmount.Value = maxBet;
                // Keeps the chosen amount inside the new range: 50 with a 20 to 40 range becomes
                // 40, and 10 becomes 20.
                if (seats[i].minBetAmount.Value > seats[i].currentBetAmount.Value) {
                    seats[i].currentBetAmount.Value = seats[i].minBetAmount.Value;
                }
                if (seats[i].maxBetAmount.Value < seats[i].currentBetAmount.Value) {
                    seats[i].currentBetAmount.Value = seats[i].maxBetAmount.Value;
                }
                seats[i].turnTimer.Value = turnTimer;
                seats[i].hasTurn.Value = true;
            }
            else {
                seats[i].hasTurn.Value = false;
            }
        }
    }

    private void OnBetPlacedMessage(BetPlacedMessage msg) {
        string username = msg.bettingPlayerName;
        string betTypeString = msg.betType;
        double betAmount = msg.betAmount;
        // A zero amount is how a pack arrives: the seat is marked packed and drops out of the
        // round.
        bool isPacked = betAmount == 0;
        potAmount.Value = msg.potAmount;
        GameSeat player = FindSeat(username);
        if (player != null) {
            if (isPacked) {
                player.isPacked.Value = true;
                player.isPlayer.Value = false;
            }
            else {
                player.Notify(string.Format("{0} {1}", betTypeString, Extensions.ToFormattedString(betAmount, true, true)), 0);
                flyingChips.New(Extensions.ToFormattedString(betAmount, true, true), player.seatTransform, potTransform);
            }
        }
        if (betTypeString.Equals("Show") || betTypeString.Equals("sideShow")) {
            showRequested = true;
        }
        // The sound played is named by the bet type string.
        AudioPlayer.PlaySFX(betTypeString);
    }

    private void OnShowdownMessage(ShowdownMessage msg) {
        for (int i = 0; i < seats.Count; i++) {
            seats[i].hasTurn.Value = false;
        }
        string winner = msg.winnerPlayer;
        string loser = msg.loserPlayer;
        int[] winnerHand = new int[msg.winnerCards.Length];
        int[] loserHand = new int[msg.loserCards.Length];
        for (int i = 0; i < winnerHand.Length; i++) {
            winnerHand[i] = msg.winnerCards[i];
        }
        for (int i = 0; i < loserHand.Length; i++) {
            loserHand[i] = msg.loserCards[i];
        }

        // Both players in the comparison count as having seen their cards.
        GameSeat seat = FindSeat(winner);
        if (seat != null) {
            seat.hasSeenCards.Value = true;
        }
        seat = FindSeat(loser);
        if (seat != null) {
            seat.hasSeenCards.Value = true;
        }

        // A final showdown passes the real hands. A side show hides both hands as card backs from
        // anyone who is neither of the two players.
        if (msg.finalShowdown) {
            ShowdownData showdownData = new ShowdownData() {
                winnerPlayer = winner,
                packedPlayer = loser,
                winnerCards = winnerHand,
                packedCards = loserHand
            };
            Showdown?.Invoke(showdownData);
        }
        else {
            if (!UserInfo.username.Equals(winner, StringComparison.OrdinalIgnoreCase) && !UserInfo.username.Equals(loser, StringComparison.OrdinalIgnoreCase)) {
                int[] hiddenHand = new int[] { -1, -1, -1 };
                loserHand = hiddenHand;
                winnerHand = hiddenHand;
            }
            SideshowData sideshowData = new SideshowData() {
                winnerPlayer = winner,
                packedPlayer = loser,
                winnerCards = winnerHand,
                packedCards = loserHand
            };
            Sideshow?.Invoke(sideshowData);
        }
    }

    private void OnWinnerMessage(WinnerMessage msg) {
        for (int i = 0; i < seats.Count; i++) {
            seats[i].hasTurn.Value = false;
            // Clears each seat's bet notification from the round.
            seats[i].Notify(string.Empty, 0);
        }
        // The message names one winner; wrapping it in arrays lets the loop below treat it as a
        // list.
        string[] winners = new string[] { msg.winnerPlayer };
        double[] winnings = new[] { msg.winAmount };
        double commission = msg.comissionAmount;
        string winningComb = msg.winBy;
        for (int i = 0; i < winners.Length; i++) {
            GameSeat seat = FindSeat(winners[i]);
            if (seat != null) {
                seat.isWinner.Value = true;
                flyingChips.New(Extensions.ToFormattedString(winnings[i], true, true), potTransform, seat.seatTransform);
            }
        }
        // Commission chips fly to the dealer position only when that transform is set.
        if (dealerTransform != null) {
            flyingChips.New(Extensions.ToFormattedString(commission, true, true), potTransform, dealerTransform);
        }
        Notify(winningComb, 3f);
        potAmount.Value = 0;
        AudioPlayer.PlaySFX("Winner");
    }

    private void OnGameRestartMessage(GameRestartMessage msg) {
        potAmount.Value = 0;
        cardsDistributed.Value = false;
        for (int i = 0; i < seats.Count; i++) {
            for (int j = 0; j < seats[i].cards.Length; j++) {
                seats[i].cards[j].Value = -2;
            }
            seats[i].isWinner.Value = false;
            seats[i].isPacked.Value = false;
            seats[i].hasSeenCards.Value = false;
        }
        // Starts the countdown, which takes off the first second at once.
        restartsIn.Value = msg.remainingSeconds;
        RecusriveWaitStatus();
    }

    public void JoinLastRequestedGamePhoton() {
        loadingIndicator.AddProccess("join", "Joining Table");
        // The room name is parsed as the table's instance id, which every later request uses; a
        // name that does not fit a short throws here.
        tableIId = short.Parse(GameTableRequest.lastRequest.roomName);
        new AwaitedServerMessage<ComponentJoinResponse>(
            GameStatics.Components.TeenPattiTable,
            tableIId,
            new TableJoinRequest() {
                autoJoin = true
            },
            OnTableComponentJoin);
    }

    private void OnTableComponentJoin(bool success, string msg, ComponentJoinResponse parameters) {
        loadingIndicator.RemoveProccess("join");
        // On failure, the exit button goes straight to the lobby.
        if (!success) {
            serverPopup.Show("Oops!", "Failed to join the table", "Exit", () => SceneManager.LoadScene(GameInfo.lobbyScene));
        }
    }

    public void TakeSeatPhoton(int seatIndex) {
        // The seat index is cast to a byte.
        PhotonConnection.SendMessage(GameStatics.Components.TeenPattiTable, tableIId, new TakeSeatRequest() {
            preferredSeat = (byte)seatIndex
        });
    }

    public void PlaceBetPhoton(string betType, double amt) {
        // A zero amount is refused for every type but "Packed". The message carries only the
        // amount and the two show flags.
        if (amt == 0 && !betType.Equals("Packed")) {
            Toast.Show("Invalid Bet");
            return;
        }
        PhotonConnection.SendMessage(GameStatics.Components.TeenPattiTable, tableIId, new PlayerBetMessage() {
            betAmount = amt,
            showRequested = betType.Equals("Show"),
            sideShowRequested = betType.Equals("sideShow")
        });
    }

    public void SeeCardsPhoton() {
        PhotonConnection.SendMessage(GameStatics.Components.TeenPattiTable, tableIId, new PlayerSeeRequest());
    }

    private short tableIId;
    public void LeaveGamePhoton() {
        // -1 marks no joined table, so the leave message is sent at most once per join and never
        // while disconnected.
        if (!PhotonConnection.Connected || tableIId < 0) return;
        PhotonConnection.SendMessage(GameStatics.Components.TeenPattiTable, tableIId, new ServerApplication.GameStatics.Messages.ComponentLeaveMessage());
        tableIId = -1;
    }

    #endregion

    /// <summary>
    /// Final showdown result for Showdown listeners; OnShowdownMessage fills in the two names and
    /// both hands.
    /// </summary>
    public class ShowdownData {
        public string winnerPlayer;
        public string packedPlayer;
        public int[] winnerCards;
        public int[] packedCards;
        public double winnerBalance;
        public double packedBalance;
        public double winAmt;
        public double commissionAmt;
        public string winCombo;
    }

    /// <summary>
    /// Side show result for Sideshow listeners; both hands are -1 card backs when the local player
    /// took no part.
    /// </summary>
    public class SideshowData {
        public string winnerPlayer;
        public string packedPlayer;
        public int[] winnerCards;
        public int[] packedCards;
    }
}
