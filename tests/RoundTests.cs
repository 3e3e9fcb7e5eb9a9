/*
 * Plays table rounds through scripted commands: photon lines feed the client server messages, step
 * advances engine time, click and show work and print the UI, and Requests returns only the
 * requests the client sends back. Each test starts from Seated() or a login and then searches the
 * printed scene tree for seat objects, texts, sprites and chip stacks. Turn builds a turn message
 * for a player with a current bet and, optionally, an age; an age of 60 brings up no controls.
 */
using Xunit;

public class RoundTests : TableTest
{
    [Fact]
    public void ARoundShowsBootDealingTurnBetsAndBalance()
    {
        Seated();
        string boot = Run("photon 172 1 2 0=string:bob", "photon 172 1 3 0=double:200", "step 0.2", "show");
        Assert.Contains("Seat3/SeatIsDealerObject", boot);
        Assert.Contains("Notifier/Text \"Collecting Boot!\"", boot);
        // Splitting on the chip label gives one more piece than there are matches, so Length - 1
        // counts exactly two stacks of 100, which match the pot of 200.
        Assert.Equal(2, boot.Split("FlyingChips(Clone)/Amount \"100\"").Length - 1);
        Assert.Contains("PotAmountText \"200\"", boot);

        // Two seconds after the deal message, the two listed players show card backs in slot 2,
        // and Seat1, which is not listed, gets no cards.
        string dealt = Run("photon 172 1 9 0=string[]:bob,alice", "step 2", Turn("alice", 100), "step 0.2", "show");
        Assert.Contains("Seat0/Cards/GameCard2 sprite=card_back", dealt);
        Assert.Contains("Seat3/Cards/GameCard2 sprite=card_back", dealt);
        Assert.DoesNotContain("Seat1/Cards/GameCard0 sprite", dealt);
        // The dot is escaped because Matches takes a regex; the fill must read 0.99 after the 0.2
        // s step.
        Assert.Matches("Seat0/SeatHasTurnObject/TurnImageFill sprite=turn_timer fill=0\\.99", dealt);
        Assert.DoesNotContain("Seat3/SeatHasTurnObject", dealt);
        Assert.Contains("SeatCanBetObject/BlindButton", dealt);
        // A turn naming zed removes the turn marker from Seat0.
        Assert.DoesNotContain("Seat0/SeatHasTurnObject", Run(Turn("zed", 100), "step 0.1", "show"));

        string bets = Run("photon 172 1 6 0=string:bob 1=double:400 2=string:Blind 3=double:100 4=double:300",
            "photon 172 1 6 0=string:bob 1=double:400 2=string:Packed 3=double:0 4=double:300",
            "photon 172 1 13 0=string[]:alice 1=double[]:9800 2=string[]: 3=double[]:", "step 0.2", "show");
        // Two messages from bob, a blind then a pack, give Seat3 both the Blind 100 notice and the
        // packed marker; the third message sets alice's balance at Seat0.
        Assert.Contains("Seat3/SeatNotifier/Notifier/Text \"Blind 100\"", bets);
        Assert.Contains("FlyingChips(Clone)/Amount \"100\"", bets);
        Assert.Contains("Seat3/SeatIsPackedObject", bets);
        Assert.Contains("PotAmountText \"300\"", bets);
        Assert.Contains("Seat0/SeatAmountText \"9800\"", bets);
    }

    // Blind 1x-2x of the current bet before seeing, chaal 2x-4x after; no bet for a current bet
    // of 0, no turn once its time has run out.
    [Theory]
    [InlineData(false, 100, 0, "BlindButton", 100, 200)]
    [InlineData(true, 100, 0, "ChaalButton", 200, 400)]
    [InlineData(false, 0, 0, null, 0, 0)]
    [InlineData(false, 100, 60, null, 0, 0)]
    public void TurnControlsFollowTheBet(bool seen, int bet, int age, string control, int min, int max)
    {
        // When seen is true, the three card bytes mark alice's hand as seen before her turn;
        // otherwise a zero step stands in that place and changes nothing.
        Seated();
        string turn = Run(seen ? "photon 172 1 11 0=byte[]:1,14,27 1=string:Trail 2=string:alice" : "step 0",
            Turn("alice", bet, age), "step 0.1", "show");
        // Rows with no expected control must show neither kind of bet button.
        if (control == null)
        {
            Assert.DoesNotContain("BlindButton", turn);
            Assert.DoesNotContain("ChaalButton", turn);
            return;
        }
        Assert.Contains("SeatCanBetObject/" + control, turn);
        Assert.Contains("SeatMinBetText \"" + min + "\"", turn);
        // One raise moves from the minimum to the maximum: a blind at 100 goes to 200 and a chaal
        // at 200 goes to 400, and that maximum is the amount sent.
        string placed = Requests("click BetIncreaseButton", "click " + control);
        // Both flags are false for a plain bet; the actions test shows the first flag set by Show
        // and the second by Sideshow.
        Assert.Contains("photon request 172 1 5 0=double:" + max + " 1=bool:false 2=bool:false", placed);
        string after = Run("show");
        // Once the bet is placed, the turn controls close and no Betting text is left.
        Assert.DoesNotContain("LocalControls/SeatHasTurnObject", after);
        Assert.DoesNotContain("\"Betting\"", after);
    }

    [Fact]
    public void PlayerActionsSendTheirRequests()
    {
        Seated();
        // Only the client's requests come back here, so the see request appears without the server
        // messages that set up the deal.
        string see = Requests("photon 172 1 2 0=string:bob", "photon 172 1 9 0=string[]:bob,alice", "step 0.1", "click SeeButton");
        Assert.Contains("photon request 172 1 10", see);
        string seen = Run("photon 172 1 11 0=byte[]:1,14,27 1=string:Trail 2=string:alice", "step 0.1", "show");
        // The seen hand's bytes 1, 14 and 27 become card sprites, and slot 1 shows card_14.
        Assert.Contains("Seat0/Cards/GameCard1 sprite=card_14", seen);
        Assert.DoesNotContain("SeeButton", seen);

        // Each turn opens the controls again; for a seen hand at a bet of 100, raising to 400 and
        // lowering back leaves the chaal minimum of 200, and pack sends 0.
        string actions = Requests(Turn("alice", 100), "step 0.1", "click BetIncreaseButton", "click BetDecreaseButton", "click ChaalButton",
            Turn("alice", 100), "step 0.1", "click SideshowButton",
            Turn("alice", 100), "step 0.1", "click ShowButton",
            Turn("alice", 100), "step 0.1", "click PackButton");
        // Exactly four requests, in order, for chaal, sideshow, show and pack; the first three all
        // carry 200 and differ only in the two flags.
        Assert.Equal(new[]
        {
            "photon request 172 1 5 0=double:200 1=bool:false 2=bool:false",
            "photon request 172 1 5 0=double:200 1=bool:false 2=bool:true",
            "photon request 172 1 5 0=double:200 1=bool:true 2=bool:false",
            "photon request 172 1 5 0=double:0 1=bool:false 2=bool:false"
        }, actions.Split('\n'));

        // At a current bet of 0, Show sends nothing and brings up the Invalid Bet toast instead.
        string zero = Requests(Turn("alice", 0), "step 0.1", "click ShowButton");
        Assert.Equal("", zero);
        Assert.Contains("Toast/View/Text \"Invalid Bet\"", Run("show"));
    }

    [Fact]
    public void ShowdownRevealsCardsThenWinnerAndRestartCountdown()
    {
        Seated();
        // One message carries the pot, both names, both hands, their ranks and a final flag; here
        // the flag is true, while the side show test sends false and gets the side show view.
        string shown = Run("photon 172 1 7 0=double:700 1=string:alice 2=string:bob 3=byte[]:1,14,27 4=byte[]:2,3,4 "
            + "5=string:Trail 6=string:High 7=bool:true", "step 2", "show");
        Assert.Contains("Showdown/Players/Seat0/Cards/GameCard0 sprite=card_1", shown);
        Assert.Contains("Showdown/Players/Seat3/Cards/GameCard2 sprite=card_4", shown);
        Assert.Contains("Showdown/Players/Seat0/SeatIsWinnerObject", shown);

        // The pot of 700 comes back as chip stacks of 680 and 20, after which the pot reads 0.
        string won = Run("photon 172 1 8 0=string:alice 1=double:680 2=string:Trail 3=double:20", "step 0.1", "show");
        Assert.Contains("FlyingChips(Clone)/Amount \"680\"", won);
        Assert.Contains("FlyingChips(Clone)/Amount \"20\"", won);
        Assert.Contains("TableNotifier/Notifier/Text \"Trail\"", won);
        Assert.Contains("PotAmountText \"0\"", won);

        // A value of 3 shows 2 after 0.1 s; the next 2.2 s run past the end, which clears the
        // countdown and the old cards while alice stays seated.
        Assert.Contains("RestartsIn/Seconds \"2\"", Run("photon 172 1 12 0=byte:3", "step 0.1", "show"));
        string restarted = Run("step 2.2", "show");
        Assert.DoesNotContain("RestartsIn/Seconds", restarted);
        Assert.Contains("Seats/Seat0/SeatUsernameText \"alice\"", restarted);
        Assert.DoesNotContain("Seat0/Cards/GameCard0 sprite", restarted);
    }

    // A side show between bob and alice shows both hands to alice; between bob and carol, alice
    // sees backs only.
    [Theory]
    [InlineData("alice", "card_2")]
    [InlineData("carol", "card_back")]
    public void SideshowRevealsHandsOnlyToItsPlayers(string loser, string bobsCard)
    {
        Seated();
        // The first message seats bob, alice and carol at seats 1, 3 and 4 with their balances;
        // then the reveal message with its flag false opens the side show view.
        string shown = Run("photon 172 1 1 0=int[]:1,3,4 1=string[]:bob,alice,carol 2=double[]:500,10000,700 "
            + "3=bool[]:true,true,true 4=bool[]:false,false,false 5=string[]:1,0,2",
            "photon 172 1 7 0=double:700 1=string:bob 2=string:" + loser + " 3=byte[]:2,3,4 4=byte[]:5,6,7 "
            + "5=string:Trail 6=string:High 7=bool:false", "step 2", "show");
        Assert.Contains("Sideshow/Players/Seat3/Cards/GameCard0 sprite=" + bobsCard, shown);
        Assert.Contains("SeatIsPackedObject \"Packed\"", shown);
    }

    // VIP themes open at or above the lowest VIP boot (1000 from the SmartFox stand-in).
    [Theory]
    [InlineData("VipGame1", "TableBackground_v1")]
    [InlineData("ClassicButton", "TableBackground_s1")]
    public void ThemeFollowsTheBoot(string button, string background)
    {
        // VipGame1 opens at the lowest VIP boot and so gets the v1 background, while Classic gets
        // s1.
        SfsLogin("vic");
        Run("click VipGamesButton");
        string table = Run("click " + button, "step 0.3", "show");
        Assert.Contains("Backgrounds/" + background, table);
        // Exactly one background line, so only one theme background is active at a time.
        Assert.Single(table.Split('\n'), l => l.Contains("Backgrounds/TableBackground"));
    }

    [Fact]
    public void ChosenThemeIsKept()
    {
        SignUp();
        // s2 is accepted, while v1 at a classic table is refused with Not Available and s2 stays.
        string chosen = Run("click ClassicButton", "step 0.3", "click ThemeButton_s2", "click ThemeButton_v1", "show");
        Assert.Contains("Toast/View/Text \"Not Available\"", chosen);
        Assert.Contains("Backgrounds/TableBackground_s2", chosen);
        // Leaving and joining again gives a new table, Classic #2, that still uses s2, so the
        // chosen theme outlives the table.
        string again = Run("click LeaveButton", "step 0.3", "click ClassicButton", "step 0.3", "show");
        Assert.Contains("TableNameText \"Classic #2\"", again);
        Assert.Contains("Backgrounds/TableBackground_s2", again);
    }
}
