using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The SmartFox jobs from the lobby scene: the legacy login, the live message, the VIP boots and
/// the SfsTools buttons (MonoSFSConnection, MonoSFSRoom).
/// </summary>
public class SmartFoxTests : StartTest
{
    public SmartFoxTests()
    {
        // A new start is a new app: the boots VipGamesMenu keeps for the app's life are not loaded.
        typeof(VipGamesMenu).GetField("bootsData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    [Fact]
    public void LegacyLoginFillsUserInfoFromTheReplyAndOpensTheLobby()
    {
        // These values are set before login so they come back in the login reply; 7000 is shown
        // with a thousands separator as 7,000.
        Host.smartFox.startBalance = 7000;
        Host.smartFox.startLevel = 4;
        Host.smartFox.startAvatar = "3";

        string lobby = SfsLogin();
        Assert.Contains("UserInfo/UsernameText \"bob\"", lobby);
        Assert.Contains("UserInfo/UserBalanceText \"7,000\"", lobby);
        Assert.Contains("UserInfo/UserLevelText \"4\"", lobby);
        Assert.Contains("UserInfo/UserAvatarImage sprite=avatar3", lobby);
        Assert.DoesNotContain("LoginScreen/Login", lobby);
        // After this login the name is remembered and no password key is written.
        Assert.Equal("bob", PlayerPrefs.GetString("rmbrun"));
        Assert.False(PlayerPrefs.HasKey("rmbrpw"));
    }

    [Theory]
    [InlineData("web down", "\"Auth Server Failure\"")]
    [InlineData("version 1.0", "\"App version is not valid, contact developers.\"")]
    [InlineData("sfs down", "\"Connection refused")]
    public void LegacyLoginFailureShowsItsPopup(string setting, string message)
    {
        // Application.version is static, so it is saved here and restored in finally even when an
        // assertion fails.
        string version = Application.version;
        try
        {
            if (setting == "web down")
            {
                Run("web down");
            }
            else if (setting == "sfs down")
            {
                Host.smartFox.Stop();
            }
            else
            {
                Application.version = "1.0";
            }
            // The popup title replaces the lobby name as the text to wait for.
            string shown = SfsLogin("bob", "Login Failed!");
            Assert.Contains("PopUp/Title \"Login Failed!\"", shown);
            Assert.Contains("PopUp/Message " + message, shown);
            // The login form and its button are shown again after the popup.
            Assert.Contains("LoginScreen/Login/SfsLoginForm/SfsLoginButton button sprite", shown);
        }
        finally
        {
            Application.version = version;
        }
    }

    [Fact]
    public void LiveMessageShowsOnAdminNotificationAndHidesWhenEmpty()
    {
        SfsLogin();
        // An empty notification hides the whole message bar, not only its text.
        Assert.Contains("MessageBar/LiveMessageText \"Tables are full\"", Run("sfs notify Tables are full", "step 0.1", "show"));
        Assert.DoesNotContain("MessageBar", Run("sfs notify", "step 0.1", "show"));
    }

    [Fact]
    public void VipBootsLoadOnLoginLockedByActivityAndBalance()
    {
        // At balance 7000: the first boot is inactive and locked, 5000 is unlocked, and 10000 and
        // 50000 are above the balance and locked.
        Host.smartFox.startBalance = 7000;
        Host.smartFox.vipBoots = new float[] { 1500, 5000, 10000, 50000 };
        Host.smartFox.vipBootsActive = new bool[] { false, true, true, true };
        Assert.Contains("VipGamesButton button sprite", SfsLogin());

        string vip = Run("click VipGamesButton", "step 0.1", "show");
        // 1500 is shown as 1.5 K and 50000 as 50 K.
        Assert.Contains("VipGame1/BootText \"1.5 K\"", vip);
        Assert.Contains("VipGame1/Locked", vip);
        Assert.Contains("VipGame2/Unlocked", vip);
        Assert.Contains("VipGame3/Locked", vip);
        Assert.Contains("VipGame4/BootText \"50 K\"", vip);
        Assert.Contains("VipGame4/Locked", vip);
        // Clicking a locked table brings up a toast instead of opening it.
        Assert.Contains("Toast/View/Text \"Not available!\"", Run("click VipGame3", "step 0.1", "show"));
    }

    [Fact]
    public void VipBootsFailWithoutSmartFox()
    {
        // The Photon sign-up logs in and opens the lobby without a SmartFox login.
        string lobby = SignUp();
        Assert.Contains("UsernameText \"alice\"", lobby);
        Assert.Contains("Toast/View/Text \"Failed to load VIP games!\"", lobby);
        // When the boots fail to load, the VIP button is disabled.
        Assert.Contains("VipGamesButton button interactable=false", lobby);
    }

    [Fact]
    public void ToolsConnectLogInSwitchZoneLogOutDisconnectAndCleanUpOnQuit()
    {
        string log = Logged("step 0.2", "click SfsConnectButton", "step 0.1", "click SfsToolLoginButton", "step 0.1",
            "click SfsSwitchZoneButton", "step 0.1", "click SfsLogoutButton", "step 0.1", "click SfsDisconnectButton", "step 0.1");
        // A zone switch appears as a logout followed by a new login, so the log holds two login
        // and logout pairs between connect and disconnect.
        Assert.Matches("(?s)connect.*LoginRequest user=sfsTester zone=TeenPatti.*sfsTester LogoutRequest"
            + ".*LoginRequest user=sfsTester zone=TeenPatti.*sfsTester LogoutRequest.*disconnect", log);
        Assert.False(SFS.connected);

        Run("click SfsConnectButton", "step 0.1", "click SfsToolLoginButton", "step 0.1");
        Assert.Equal("sfsTester", SFS.sfs.MySelf.Name);
        // Quitting while logged in logs out, disconnects and stops the server, in that order.
        Assert.Matches("(?s)> quit.*sfsTester LogoutRequest.*\\(guest\\) disconnect.*server stopped", Logged("quit"));
    }

    [Fact]
    public void RoomJoinCreatesAMissingRoomThenJoinsAndLeaves()
    {
        Run("step 0.2", "click SfsConnectButton", "step 0.1", "click SfsToolLoginButton", "step 0.1");
        string log = Logged("click SfsJoinRoomButton", "step 0.1");
        // The first join finds no TestRoom and creates it without joining; the second join enters
        // it.
        Assert.Contains("CreateRoomRequest room=TestRoom maxUsers=40 group=TestGroup", log);
        Assert.Null(SFS.lastJoinedRoom);

        Run("click SfsJoinRoomButton", "step 0.1");
        Assert.Equal("TestRoom", SFS.lastJoinedRoom.Name);
        Run("click SfsLeaveRoomButton", "step 0.1");
        Assert.Null(SFS.lastJoinedRoom);
    }
}
