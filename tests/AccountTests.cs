using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static UsersStatics.Messages;

/// <summary>
/// Connecting, signing up, logging in and the lobby's user views.
/// </summary>
public class AccountTests : StartTest
{
    [Fact]
    public void RetryConnectsOnceTheServerIsUpThroughTheIpLookup()
    {
        // With Photon down from the start, the connection fails: the Oops popup offers Retry and
        // the login button stays non-interactable.
        string down = Run("photon down", "step 0.3", "show");
        Assert.Contains("PopUp/Title \"Oops!\"", down);
        Assert.Contains("PopUp/Button/Label \"Retry\"", down);
        Assert.Contains("LoginForm/LoginButton button interactable=false", down);

        // Only the web stand-in's getip file knows the address now.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "web", "getip"), Host.PhotonAddress.Split(':')[0]);
        LobbyScene.Connection.config.ip = "unknown";
        LobbyScene.Connection.config.getIpUrl = WebServices.baseUrl + "getip";
        // Once the button is usable, its line shows a sprite instead of interactable=false, and
        // the run goes on until that text appears.
        string up = Run("photon up", "click PopUp/Button", "until LoginForm/LoginButton button sprite", "show");
        Assert.DoesNotContain("Oops!", up);
        Assert.Contains("LoginForm/LoginButton button sprite", up);
    }

    [Fact]
    public void ADroppedConnectionReturnsToLoginAndFocusReconnects()
    {
        // SignUp leaves bob logged in, so the drop below happens in the lobby.
        SignUp("bob");
        string dropped = Run("photon down", "step 0.3", "show");
        Assert.Contains("LoginScreen/Login/LoginForm", dropped);
        Assert.DoesNotContain("LobbyScreen/Lobby", dropped);

        // Here the reconnect follows a focus event, with no Retry click.
        string back = Run("photon up", "focus", "step 0.3", "show");
        Assert.Contains("LoginForm/LoginButton button sprite", back);

        // The name is taken now.
        string taken = Run("type NewUsernameInput bob", "type EmailInput b@example.com", "type NewPasswordInput secret1",
            "type ConfirmPasswordInput secret1", "click AgreeTermsToggle", "click SignupButton", "step 0.2", "show");
        // bob was registered before the drop, so the server refuses the name and no verification
        // panel opens.
        Assert.Contains("Toast/View/Text \"This username is already taken\"", taken);
        Assert.DoesNotContain("VerifyEmailPanel", taken);
    }

    [Fact]
    public void SignsUpWithTheEmailCodeThenLogsIn()
    {
        // A five-digit code is rejected with a toast, and the verification panel stays open.
        string panel = Run("step 0.3", "type NewUsernameInput bob", "type EmailInput bob@example.com",
            "type NewPasswordInput secret1", "type ConfirmPasswordInput secret1", "click AgreeTermsToggle",
            "click SignupButton", "step 0.2", "type VerifyCodeInput 12345", "click VerifyEmailButton", "show");
        Assert.Contains("VerifyEmailPanel/VerifyCodeInput", panel);
        Assert.Contains("Toast/View/Text \"Verification code is at least 6 characters\"", panel);

        // Six digits pass the length check, and half a second later the lobby shows bob.
        string lobby = Run("type VerifyCodeInput 123456", "click VerifyEmailButton", "step 0.5", "show");
        Assert.Contains("UserInfo/UsernameText \"bob\"", lobby);
        Assert.DoesNotContain("LoginScreen/Login", lobby);
    }

    [Fact]
    public void ASignupTheServerNeverAnswersTimesOut()
    {
        // Photon goes down only after 0.3 seconds of start-up, so the sign-up request is sent but
        // never answered.
        string late = Run("step 0.3", "photon down", "type NewUsernameInput bob", "type EmailInput bob@example.com",
            "type NewPasswordInput secret1", "type ConfirmPasswordInput secret1", "click AgreeTermsToggle",
            "click SignupButton", "step 10.5", "show");
        // The 10.5 second step outlasts the wait for a reply, so TIMEOUT is toasted and the
        // sign-up button shows its usable sprite again.
        Assert.Contains("Toast/View/Text \"TIMEOUT\"", late);
        Assert.Contains("SignupForm/SignupButton button sprite", late);
    }

    [Theory]
    [InlineData("LoginButton", "Enter username", "PasswordInput secret1")]
    [InlineData("LoginButton", "Enter password", "UsernameInput bob")]
    [InlineData("SignupButton", "Please enter a username", "EmailInput bob@example.com")]
    [InlineData("SignupButton", "Please enter a valid email", "NewUsernameInput bob", "EmailInput bob@example")]
    [InlineData("SignupButton", "Please enter password", "NewUsernameInput bob", "EmailInput bob@example.com")]
    [InlineData("SignupButton", "Your password should have at least 6 characters", "NewUsernameInput bob",
        "EmailInput bob@example.com", "NewPasswordInput abc")]
    [InlineData("SignupButton", "Please enter the password again to confirm", "NewUsernameInput bob",
        "EmailInput bob@example.com", "NewPasswordInput secret1")]
    [InlineData("SignupButton", "Password did not match", "NewUsernameInput bob", "EmailInput bob@example.com",
        "NewPasswordInput secret1", "ConfirmPasswordInput secret2")]
    [InlineData("SignupButton", "Click to Agree to our Terms & Conditions", "NewUsernameInput bob",
        "EmailInput bob@example.com", "NewPasswordInput secret1", "ConfirmPasswordInput secret1")]
    public void FieldChecksToastAndSendNothing(string button, string toast, params string[] fields)
    {
        Run("step 0.3");
        // Each field is typed with its own Run, in row order. For example, "bob@example" is
        // refused as an email.
        foreach (string field in fields)
        {
            Run("type " + field);
        }
        // Rows leave later fields empty too, yet the toast names the earliest field in form order,
        // so only the first failing check is reported.
        Assert.Contains("Toast/View/Text \"" + toast + "\"", Run("click " + button, "step 0.2", "show"));
        // An empty Photon log shows that a failed check sent no request.
        Assert.Empty(Host.photon.Log);
    }

    [Fact]
    public void LogsInRemembersTheUserAndRejectsAWrongPassword()
    {
        SignUp("bob");
        // Dropping and restoring Photon, then Retry, returns to the login form with the username
        // still filled, so only the password is typed.
        Run("photon down", "step 0.2", "photon up", "click PopUp/Button", "step 0.3");
        string failed = Run("type PasswordInput wrong99", "click LoginButton", "step 0.3", "show");
        Assert.Contains("PopUp/Title \"Login Failed!\"", failed);
        Assert.Contains("PopUp/Message \"Wrong username or password\"", failed);

        string lobby = Run("click PopUp/Button", "type PasswordInput secret1", "click LoginButton", "step 0.3", "show");
        Assert.Contains("UserInfo/UsernameText \"bob\"", lobby);
        Assert.DoesNotContain("Canvas/PopUp", lobby);

        // After a restart the username is refilled, the password field is empty, and no rmbrpw key
        // is stored.
        Restart();
        string again = Run("step 0.2", "show");
        Assert.Contains("LoginForm/UsernameInput input=\"bob\"", again);
        Assert.Contains("LoginForm/PasswordInput input=\"\"", again);
        Assert.False(PlayerPrefs.HasKey("rmbrpw"));
    }

    [Fact]
    public void LobbyViewsFollowTheProfileSyncAndServerPushes()
    {
        Assert.Contains("UserEmailText \"bob@example.com\"", SignUp("bob"));
        // Each photon command gives the component, instance and code, then key=type:value
        // parameters: code 3 carries the avatar and new email, code 6 the level, xp bounds and
        // game counts, and code 7 the balance.
        string pushed = Run("photon 51 0 3 0=bool:true 1=string: 2=string: 3=string:4 4=string:new@example.com",
            "photon 51 0 6 2=int:3 3=int:150 4=int:300 5=int:100 6=int:12 7=int:5",
            "photon 51 0 7 2=double:2500", "step 0.1", "show");
        // The next level is 3 + 1, the balance is grouped as 2,500, and the fill of 0.25 equals
        // (150 − 100) / (300 − 100).
        string[] shown =
        {
            "UsernameText \"bob\"", "UserEmailText \"new@example.com\"", "UserAvatarImage sprite=avatar4",
            "UserLevelText \"3\"", "UserNextLevelText \"4\"", "UserXpText \"150\"", "UserLastXpText \"100\"",
            "UserNextXpText \"300\"", "UserGamesPlayedText \"12\"", "UserGamesWonText \"5\"",
            "UserBalanceText \"2,500\"", "UserLevelProgressBar/Fill sprite=progress fill=0.25"
        };
        foreach (string view in shown)
        {
            Assert.Contains("UserInfo/" + view, pushed);
        }
    }

    [Fact]
    public void AwaitedMessageTakesOnlyItsReplyWithSuccessAndMessage()
    {
        Run("step 0.3");
        var replies = new List<string>();
        // Pushes of another component, code and instance come before the server's reply.
        Run("photon 171 9 3 0=bool:true 1=string:lobby 2=string: 3=string: 4=string:",
            "photon 51 9 9 0=bool:true 1=string:code", "photon 51 8 3 0=bool:true 1=string:instance 2=string: 3=string: 4=string:");
        // The callback records success, message and the reply's own message as one string.
        new AwaitedServerMessage<ProfileUpdate>(51, 9, new ProfileDetailsRequest { username = "bob" },
            (ok, message, reply) => replies.Add(ok + " " + message + " " + reply.message));
        Run("step 0.1", "photon 51 9 3 0=bool:true 1=string:again 2=string: 3=string: 4=string:", "step 0.1");
        // Exactly one callback ran, and it was a failure with "Not logged in" as both texts, so
        // neither the earlier pushes nor the later matching "again" push reached it.
        Assert.Equal(new[] { "False Not logged in Not logged in" }, replies);
    }
}
