/*
 * Table tests built on TableTest's helpers. Each test signs up and reaches a table by quick match,
 * private name, switch or VIP item. It then feeds server messages as "photon" commands or clicks
 * buttons, and checks the printed screen or the requests logged by the Photon host. Requests
 * counts the log before running its commands and returns only what was added, so earlier traffic
 * never reaches an assertion. Seat numbers differ between server and screen: the tests expect the
 * local player at local seat 0, with the others keeping their order around the table.
 */
using System;
using System.Linq;
using Xunit;

/// <summary>
/// Signs alice up and takes her to a table; table 1 is the first table the server makes.
/// </summary>
public abstract class TableTest : StartTest
{
    // bob at server seat 1, alice at 3: alice's view puts bob at local seat 3.
    protected const string Players = "photon 172 1 1 0=int[]:1,3 1=string[]:bob,alice 2=double[]:500,10000 "
        + "3=bool[]:false,false 4=bool[]:false,false 5=string[]:1,0";

    /// <summary>
    /// Quick-matches a Classic table, takes server seat 3 and then feeds the Players roster, which
    /// leaves alice at local seat 0 and bob at local seat 3.
    /// </summary>
    protected void Seated()
    {
        SignUp();
        Run("click ClassicButton", "step 0.3", "click TakeSeatButton3", "step 0.1", Players, "step 0.1");
    }

    /// <summary>
    /// Builds a message naming the player whose turn it is and the bet, stamped with the current
    /// UTC time minus age seconds in the "s" sortable format; age 10 gives a stamp ten seconds old.
    /// </summary>
    protected static string Turn(string player, int bet, int age = 0)
    {
        return "photon 172 1 4 0=string:" + player + " 1=string:" + DateTime.UtcNow.AddSeconds(-age).ToString("s")
            + " 2=double:" + bet + " 3=bool:true 4=bool:true";
    }

    /// <summary>
    /// The requests the Photon server got while the commands ran.
    /// </summary>
    protected string Requests(params string[] commands)
    {
        // Only entries added after this count are returned, so the result depends on the log
        // growing by appending.
        int mark = Host.photon.Log.Count;
        Run(commands);
        return string.Join("\n", Host.photon.Log.Skip(mark));
    }
}

public class TableTests : TableTest
{
    [Theory]
    [InlineData("MuflisButton", "Muflis")]
    public void QuickMatchOpensATableOfTheMode(string button, string mode)
    {
        SignUp();
        string table = Run("click " + button, "step 0.3", "show");
        // Quick-matched tables are named after the mode and numbered from 1.
        Assert.Contains("TableNameText \"" + mode + " #1\"", table);
        Assert.Contains("GameplayModeText \"" + mode + "\"", table);
    }

    [Fact]
    public void CreatesAPrivateTableAndJoinsItByName()
    {
        SignUp();
        string created = Run("click PrivateTableButton", "type CreateTableNameInput friends", "type BootAmountInput 500",
            "type GameModeInput Muflis", "click CreatePrivateTableButton", "step 0.3", "show");
        Assert.Contains("TableNameText \"friends\"", created);
        Assert.Contains("TableBootText \"500\"", created);
        Assert.Contains("GameplayModeText \"Muflis\"", created);

        // After leaving and reopening the panel, the create name field must be empty again.
        string panel = Run("click LeaveButton", "step 0.3", "click PrivateTableButton", "show");
        Assert.Contains("CreateTableNameInput input=\"\"", panel);
        // Joining by name sends its own request and then lands on the table created earlier.
        string joined = Requests("type JoinTableNameInput friends", "click JoinPrivateTableButton", "step 0.3");
        Assert.Contains("photon request 172 1 255", joined);
        Assert.Contains("TableNameText \"friends\"", Run("show"));
    }

    [Theory]
    [InlineData("JoinTableNameInput", "", "JoinPrivateTableButton", "Enter the name of table")]
    [InlineData("CreateTableNameInput", "friends", "CreatePrivateTableButton", "Enter a name for your table")]
    [InlineData("JoinTableNameInput", "nosuch", "JoinPrivateTableButton", "Table not found!")]
    public void PrivateTableErrorsToast(string field, string text, string button, string toast)
    {
        SignUp();
        // The typed text may be empty, which leaves the field blank before the click.
        string lobby = Run("click PrivateTableButton", "type " + field + " " + text, "click " + button, "step 0.2", "show");
        Assert.Contains("Toast/View/Text \"" + toast + "\"", lobby);
        // After each of these errors the private table panel stays open.
        Assert.Contains("PrivateTablePanel/JoinPrivateTableButton", lobby);
    }

    [Fact]
    public void JoinShowsTheTableWithTheLocalPlayerAtSeatZero()
    {
        SignUp();
        string joined = Run("click ClassicButton", "step 0.3", "show");
        // A Classic quick match opens at a boot of 100, and no dealer mark shows before a round
        // has run.
        Assert.Contains("TableBootText \"100\"", joined);
        Assert.Contains("Notifier/Text \"Room Joined!\"", joined);
        Assert.DoesNotContain("SeatIsDealerObject", joined);

        // Server seats 3,4,0,1,2 show as local 0..4.
        string seated = Run("click TakeSeatButton3", "step 0.1", "photon 172 1 1 0=int[]:1,3,4 1=string[]:bob,alice,carol "
            + "2=double[]:500,10000,700 3=bool[]:false,false,false 4=bool[]:false,false,false 5=string[]:1,0,2", "step 0.1", "show");
        // Worked through: alice at server seat 3 is local 0, carol at 4 becomes (4 − 3 + 5) mod 5
        // = 1, and bob at 1 becomes 3. Amounts and avatars follow the same positions in the
        // parallel arrays, so carol's avatar value 2 shows as avatar2.
        Assert.Contains("Seat0/SeatUsernameText \"alice\"", seated);
        Assert.Contains("Seat0/SeatIsMineObject", seated);
        Assert.Contains("Seat1/SeatUsernameText \"carol\"", seated);
        Assert.Contains("Seat3/SeatUsernameText \"bob\"", seated);
        Assert.Contains("Seat3/SeatAmountText \"500\"", seated);
        Assert.Contains("Seat1/SeatAvatarImage sprite=avatar2", seated);
        Assert.Contains("Notifier/Text \"Welcome carol to the table!\"", seated);
        // The seat stays marked as the local player's when the roster spells her name in capitals.
        Assert.Contains("Seat0/SeatIsMineObject", Run(Players.Replace("alice", "ALICE"), "step 0.1", "show"));

        // Joining a running round with bob dealing: players get backs, bob the dealer mark.
        string running = Run("photon 172 1 0 0=string:Classic_#1 1=double:100 2=byte:5 3=byte:30 4=byte:4 5=double:12800 "
            + "6=double:102400 7=bool:true 8=string:bob 9=string: 10=string: 11=double:300 12=byte:0",
            Players.Replace("3=bool[]:false,false", "3=bool[]:true,true"), "step 0.1", "show");
        // Only bob's seat, local 3, carries the dealer mark. The seated players show face-down
        // cards, while the empty local seat 2 shows none.
        Assert.Contains("Seat3/SeatIsDealerObject", running);
        Assert.Single(running.Split('\n'), l => l.Contains("SeatIsDealerObject"));
        Assert.Contains("Seat0/Cards/GameCard0 sprite=card_back", running);
        Assert.DoesNotContain("Seat2/Cards/GameCard0 sprite", running);
        // The pot shows the 300 carried in the round message.
        Assert.Contains("PotAmountText \"300\"", running);

        // From a full table one leaves: nobody is welcomed.
        string left = Run("photon 172 1 1 0=int[]:0,1,2,3,4 1=string[]:dan,bob,eve,alice,carol 2=double[]:1,2,3,4,5 "
            + "3=bool[]:false,false,false,false,false 4=bool[]:false,false,false,false,false 5=string[]:1,1,1,1,1", "step 3.5",
            "photon 172 1 1 0=int[]:0,1,3,4 1=string[]:dan,bob,alice,carol 2=double[]:1,2,4,5 "
            + "3=bool[]:false,false,false,false 4=bool[]:false,false,false,false 5=string[]:1,1,1,1", "step 0.1", "show");
        // After the 3.5-second step, any notice raised by the first, full roster must be gone. The
        // second roster only drops eve, so it welcomes nobody.
        Assert.DoesNotContain("to the table!", left);
    }

    [Fact]
    public void TakeSeatButtonsShowWhileASeatIsFreeAndNoneIsMine()
    {
        SignUp();
        string others = Run("click ClassicButton", "step 0.3",
            "photon 172 1 1 0=int[]:1 1=string[]:bob 2=double[]:500 3=bool[]:false 4=bool[]:false 5=string[]:1", "step 0.1", "show");
        // Before alice sits, bob at server seat 1 shows at seat 1, so seat 0 is the empty one
        // offering its button.
        Assert.Contains("Seat0/SeatIsEmptyObject/TakeSeatButton0", others);
        Assert.DoesNotContain("Seat1/SeatIsEmptyObject", others);

        string request = Requests("click TakeSeatButton3", "step 0.1");
        // The request carries the clicked server seat number, 3. Alice then shows at local seat 0
        // from the click alone, with no roster from the server.
        Assert.Contains("photon request 172 1 14 0=byte:3", request);
        string seated = Run("show");
        Assert.Contains("Seat0/SeatUsernameText \"alice\"", seated);
        Assert.DoesNotContain("TakeSeatButton", seated);
    }

    [Fact]
    public void SwitchTableFindsAnotherTableAndLeaveGoesToTheLobby()
    {
        SignUp();
        Run("click ClassicButton", "step 0.3");
        string switched = Requests("click SwitchTableButton", "step 0.3");
        // Switching asks the server for another table and opens the next Classic table, #2.
        Assert.Contains("photon request 172 1 253", switched);
        Assert.Contains("TableNameText \"Classic #2\"", Run("show"));

        // The server answers with the table already open: none available.
        string same = Run("photon 171 0 1 0=short:2", "click SwitchTableButton", "step 0.3", "show");
        // A switch that lands on the table already open shows a toast and keeps the player there.
        Assert.Contains("Toast/View/Text \"No tables Available!\"", same);
        Assert.Contains("TableNameText \"Classic #2\"", same);

        string left = Requests("click LeaveButton", "step 0.3");
        // Leaving sends its own request, and the lobby shows again with no table.
        Assert.Contains("photon request 172 2 253", left);
        string lobby = Run("show");
        Assert.Contains("Lobby/TableMenu/ClassicButton", lobby);
        Assert.DoesNotContain("GameTable", lobby);
    }

    [Fact]
    public void VipItemFindsATableAtItsBootWhenUnlocked()
    {
        SfsLogin("vic");
        // VIP item 3 is locked for this login and only shows a toast.
        string locked = Run("click VipGamesButton", "click VipGame3", "show");
        Assert.Contains("Toast/View/Text \"Not available!\"", locked);

        string request = Requests("click VipGame2", "step 0.3");
        // An unlocked item asks for a table at its boot, here 5000, and the table opened shows
        // that boot.
        Assert.Contains("photon request 171 0 0 0=double:5000", request);
        Assert.Contains("TableBootText \"5000\"", Run("show"));
    }
}
