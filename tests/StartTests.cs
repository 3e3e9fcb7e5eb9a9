using Xunit;

public class StartTests : StartTest
{
    [Fact]
    public void SignsUpLogsInQuickMatchesAndTakesASeat()
    {
        Assert.Contains("Canvas/Screens/LoginScreen/Login", Run("wait 0.5", "show"));

        string lobby = Run("type NewUsernameInput alice", "type EmailInput alice@example.com",
            "type NewPasswordInput secret1", "type ConfirmPasswordInput secret1", "click AgreeTermsToggle",
            "click SignupButton", "wait 0.3", "type VerifyCodeInput 123456", "click VerifyEmailButton", "wait 0.5", "show");
        Assert.Contains("UserInfo/UsernameText \"alice\"", lobby);
        Assert.Contains("UserInfo/UserBalanceText \"10,000\"", lobby);
        Assert.DoesNotContain("Screens/LoginScreen/Login", lobby);

        string table = Run("click ClassicButton", "wait 0.5", "show");
        Assert.Contains("TableNameText \"Classic #1\"", table);
        Assert.Contains("/TakeSeatButton0", table);

        string seated = Run("click TakeSeatButton0", "wait 0.3", "show");
        Assert.Contains("Seat0/SeatUsernameText \"alice\"", seated);
        Assert.DoesNotContain("/TakeSeatButton", seated);
    }
}
