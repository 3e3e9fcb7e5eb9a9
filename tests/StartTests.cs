/*
 * Drives the app as text commands from the login screen through sign-up, a Classic quick match and
 * taking a seat, checking after each group of commands what the "show" command prints.
 */
using Xunit;

public class StartTests : StartTest
{
    [Fact]
    public void SignsUpLogsInQuickMatchesAndTakesASeat()
    {
        Assert.Contains("Canvas/Screens/LoginScreen/Login", Run("step 0.5", "show"));

        string lobby = SignUp();
        Assert.Contains("UserInfo/UsernameText \"alice\"", lobby);
        Assert.Contains("UserInfo/UserBalanceText \"10,000\"", lobby);
        Assert.DoesNotContain("Screens/LoginScreen/Login", lobby);

        string table = Run("click ClassicButton", "step 0.5", "show");
        Assert.Contains("TableNameText \"Classic #1\"", table);
        Assert.Contains("/TakeSeatButton0", table);

        // Once seated, no seat offers a take-seat button any longer.
        string seated = Run("click TakeSeatButton0", "step 0.3", "show");
        Assert.Contains("Seat0/SeatUsernameText \"alice\"", seated);
        Assert.DoesNotContain("/TakeSeatButton", seated);
    }
}
