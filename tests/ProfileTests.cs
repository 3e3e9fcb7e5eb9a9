using System;
using System.IO;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>
/// A start in the lobby's profile, rewards and settings menus, with the device's output
/// (ads, vibration, sound, opened files) caught and the ad network reset.
/// </summary>
public abstract class ProfileStartTest : StartTest, IDisposable
{
    protected ProfileStartTest()
    {
        Run("ads ok");
    }

    /// <summary>
    /// A new process reads the vibration setting afresh and starts with sound on.
    /// </summary>
    protected static void NewProcess()
    {
        BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
        // Resets private statics by reflection, since they otherwise persist across tests in one
        // process.
        typeof(Vibration).GetField("initialized", flags).SetValue(null, false);
        typeof(AudioPlayer).GetField("fxOn", flags).SetValue(null, true);
    }

    void IDisposable.Dispose()
    {
        // The ad mode is reset before the inherited Dispose runs. Because this method is an
        // explicit implementation, the plain Dispose() call resolves to the base class method, not
        // back to itself.
        Run("ads ok");
        Dispose();
    }
}

public class ProfileTests : ProfileStartTest
{
    [Fact]
    public void ChangesTheAvatar()
    {
        SignUp();
        string shown = Run("click ProfileButton", "click Avatar3", "click UpdateProfileButton", "step 0.3", "show");
        Assert.Contains("Toast/View/Text \"Avatar updated!\"", shown);
        Assert.Contains("UserInfo/UserAvatarImage sprite=avatar3", shown);
        // The chosen avatar shows in the lobby's user info and stays selected in the toggle list.
        Assert.Contains("Avatars/Avatar3 toggle=on", shown);
    }

    [Theory]
    [InlineData("", "abc", "abc", "Enter Old Password")]
    [InlineData("secret1", "", "abc", "Enter New Password")]
    [InlineData("secret1", "abc", "", "Enter Confirm Password")]
    [InlineData("secret1", "abc", "abd", "New and Confirm Passwords do not match")]
    public void PasswordFieldChecksToast(string old, string pass, string confirm, string toast)
    {
        SignUp();
        string shown = Logged("click ProfileButton", "click ChangePasswordButton", "type OldPasswordInput " + old,
            "type NewPasswordInput " + pass, "type ConfirmNewPasswordInput " + confirm, "click UpdatePasswordButton", "show");
        Assert.Contains("Toast/View/Text \"" + toast + "\"", shown);
        // Each failed field check is toasted, and no request with code 8 appears in the output.
        Assert.DoesNotContain("photon request 51 0 8", shown);
    }

    [Fact]
    public void ChangesThePasswordOnlyWithTheOldOne()
    {
        SignUp();
        string wrong = Run("click ProfileButton", "click ChangePasswordButton", "type OldPasswordInput wrong",
            "type NewPasswordInput newpass", "type ConfirmNewPasswordInput newpass", "click UpdatePasswordButton", "step 0.3", "show");
        Assert.Contains("Toast/View/Text \"Old password is incorrect\"", wrong);

        // Only the old password is retyped, because the new and confirm fields keep their values
        // after the failure.
        string changed = Run("type OldPasswordInput secret1", "click UpdatePasswordButton", "step 0.3", "show");
        Assert.Contains("Toast/View/Text \"Password updated!\"", changed);
        Assert.DoesNotContain("ChangePasswordPanel/", changed);
        // After a success the panel closes, and its fields are empty when it is opened again.
        Assert.Contains("OldPasswordInput input=\"\"", Run("click ChangePasswordButton", "show"));

        // Logging back in with the new password proves the server stored it for the account that
        // SignUp() made.
        string lobby = Run("click LogoutButton", "step 0.5", "type UsernameInput alice", "type PasswordInput newpass",
            "click LoginButton", "step 0.5", "show");
        Assert.Contains("UserInfo/UsernameText \"alice\"", lobby);
    }

    [Fact]
    public void LogsOutOfPhotonAndSmartFoxToTheLoginScreen()
    {
        Assert.Contains("UsernameText \"bob\"", SfsLogin());

        string login = Logged("photon 51 0 6 2=int:3 3=int:150 4=int:300 5=int:100 6=int:17 7=int:5", "step 0.1",
            "click ProfileButton", "click LogoutButton");
        // Logout clears the static user info at once, before any further step.
        Assert.Equal("", UserInfo.username);
        Assert.Equal(0, UserInfo.balance);
        Assert.Equal(0, UserInfo.gamesPlayed);
        Assert.Equal(0, UserInfo.gamesWon);

        login += Logged("step 0.5", "show");
        Assert.Contains("Canvas/Screens/LoginScreen/Login/LoginForm", login);
        Assert.Contains("SfsLoginForm/SfsLoginButton button sprite", login);
        Assert.DoesNotContain("Screens/LobbyScreen/Lobby", login);
        // The SmartFox session is logged out and the guest connection is disconnected, as the
        // output lines show.
        Assert.Contains("[sfs] bob LogoutRequest", login);
        Assert.Contains("[sfs] (guest) disconnect", login);
    }

    [Fact]
    public void DailyRewardCreditsOncePerDay()
    {
        SignUp();
        Assert.Contains("DailyRewardButton clickable", Run("click RewardsButton", "show"));

        string credited = Run("click DailyRewardButton", "step 0.3", "show");
        Assert.Contains("PopUp/Message \"100 chips will be credited to your account.\"", credited);
        // The balance starts at 10,000 after sign-up, and the claim adds 100.
        Assert.Contains("UserBalanceText \"10,100\"", credited);

        string again = Run("click Button", "click CloseRewardsButton", "click RewardsButton", "click DailyRewardButton", "step 0.3", "show");
        Assert.Contains("RewardsPanel/DailyRewardButton", again);
        // A second claim on the same day leaves the button unclickable and the balance unchanged.
        Assert.DoesNotContain("DailyRewardButton clickable", again);
        Assert.Contains("UserBalanceText \"10,100\"", again);
    }

    [Theory]
    [InlineData(-1, 0, 0)]
    [InlineData(0, -1, 0)]
    [InlineData(0, 0, -1)]
    public void DailyRewardReturnsOnAnotherDay(int days, int months, int years)
    {
        // Moving the stored claim time back by one day, month or year, each on its own, makes the
        // reward claimable again.
        PlayerPrefs.SetString("drct", DateTime.Now.AddDays(days).AddMonths(months).AddYears(years).Ticks.ToString());
        SignUp();
        Assert.Contains("DailyRewardButton clickable", Run("click RewardsButton", "show"));
    }

    [Fact]
    public void RewardVideoFollowsTheAdAndCreditsAFinishedOne()
    {
        // The ad network fills a request of the AdsAgent that woke first in this process.
        RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), "ad");
        SignUp();
        Assert.Contains("RewardVideoButton clickable", Run("click RewardsButton", "show"));

        // An interrupted video credits nothing and leaves the button unclickable until the next ad
        // loads.
        string interrupted = Run("ads interrupt", "click RewardVideoButton", "step 0.3", "show");
        Assert.Contains("Toast/View/Text \"Video was interrupted!\"", interrupted);
        Assert.DoesNotContain("RewardVideoButton clickable", interrupted);
        Assert.Contains("UserBalanceText \"10,000\"", interrupted);

        // The next ad is requested 15 seconds after one closes.
        Assert.Contains("RewardVideoButton clickable", Run("ads ok", "step 15.1", "show"));

        string finished = Run("click RewardVideoButton", "step 0.5", "show");
        // The 250 chips are added within 0.5 seconds, but the popup comes only after a further 0.7
        // second step.
        Assert.Contains("UserBalanceText \"10,250\"", finished);
        Assert.DoesNotContain("PopUp/", finished);
        Assert.Contains("PopUp/Message \"250 chips will be credited to your account.\"", Run("step 0.7", "show"));

        // When the next ad fails to load, the button is still unclickable after the 15 second
        // wait.
        Assert.DoesNotContain("RewardVideoButton clickable", Run("ads fail", "step 15.1", "show"));
    }

    /// <summary>
    /// Lets the start's own version check finish, then makes the app out of date again.
    /// </summary>
    static void CheckedAtStart()
    {
        // Steps until the start-up check's message is gone.
        RunUntil(() => !Engine.Show().Contains("Checking for updates..."));
        // Clearing the flag lets the next focus event run another check.
        AutoUpdate.upToDate = false;
    }

    [Fact]
    public void AutoUpdateDownloadsANewerVersionAndOpensIt()
    {
        CheckedAtStart();
        Assert.Contains("PopUp/Button/Label \"Download\"", Run("web version 2", "focus", "until Update Available!", "show"));
        // Nothing to download yet.
        Assert.Contains("PopUp/Message \"\\nPlease Retry!\"", Run("click Button", "until Download Failed!", "show"));

        File.WriteAllText(Path.Combine(Application.persistentDataPath, "web", "TeenPatti.apk"), "apk 2");
        string path = Path.Combine(Application.persistentDataPath, "TeenPatti.apk");
        string done = Logged("click Button", "until Download Complete!", "show");
        Assert.Contains("PopUp/Message \"Please install to continue.\"", done);
        Assert.Contains("Application.OpenURL: file://" + path, done);
        Assert.Equal("apk 2", File.ReadAllText(path));
    }

    [Fact]
    public void AutoUpdateRetriesAFailedCheckUntilUpToDate()
    {
        CheckedAtStart();
        Assert.Contains("PopUp/Button/Label \"Retry\"", Run("web down", "focus", "until Oops!", "show"));

        // An error status is a failed check too.
        string url = WebServices.baseUrl;
        WebServices.baseUrl = url + "missing/";
        try
        {
            Assert.Contains("PopUp/Button/Label \"Retry\"", Run("web up", "click Button", "until Oops!", "show"));
        }
        finally
        {
            WebServices.baseUrl = url;
        }

        Run("click Button");
        // With the server back up, one Retry is enough to reach up to date, and a later focus
        // event shows no popup and no check message.
        RunUntil(() => AutoUpdate.upToDate);
        string checkedAgain = Run("focus", "show");
        Assert.DoesNotContain("PopUp/", checkedAgain);
        Assert.DoesNotContain("Checking for updates...", checkedAgain);
    }
}
