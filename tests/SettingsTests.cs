using Xunit;

public class SettingsTests : ProfileStartTest
{
    /// <summary>
    /// The boot message, which plays the BootCollection sound only while sound is on.
    /// </summary>
    const string Boot = "photon 172 1 3 0=double:100";

    [Fact]
    public void SwitchesAreSavedAndRestoredAndReachSoundAndVibration()
    {
        SignUp();
        string off = Run("click SettingsButton", "click SoundButton", "click VibrationButton", "click ChatButton", "show");
        Assert.Contains("SoundButton/Off", off);
        Assert.Contains("VibrationButton/Off", off);
        Assert.Contains("ChatButton/Off", off);
        string reopened = Logged("click CloseSettingsButton", "click SettingsButton", "show");
        Assert.Contains("VibrationToggle toggle=off", reopened);
        Assert.DoesNotContain("Handheld vibrates", reopened);

        // Restart quits and starts again over the same data folder, so the switches must come back
        // from what was saved.
        NewProcess();
        Restart();
        SignUp();
        string restored = Logged("click SettingsButton", "show");
        Assert.Contains("SoundButton/Off", restored);
        Assert.Contains("VibrationButton/Off", restored);
        Assert.Contains("ChatButton/Off", restored);
        Assert.Contains("VibrationToggle toggle=off", restored);
        Assert.Contains("VibrationSwitch/Off \"Vibration Off\"", restored);
        Assert.DoesNotContain("Handheld vibrates", restored);

        // Switching vibration on from the toggle also switches the settings button, which is
        // checked after reopening.
        string switchedOn = Logged("click VibrationToggle", "show");
        Assert.Contains("VibrationSwitch/On \"Vibration On\"", switchedOn);
        Assert.Contains("Handheld vibrates", switchedOn);
        Assert.Contains("VibrationButton/On", Run("click CloseSettingsButton", "click SettingsButton", "show"));

        // Sound is still off, so the boot at a classic table plays nothing.
        Assert.DoesNotContain("AudioSource plays BootCollection", Logged("click ClassicButton", "step 0.5", Boot, "step 0.1"));
    }

    [Fact]
    public void SoundAndVibrationAreOnByDefault()
    {
        NewProcess();
        SignUp();
        string shown = Logged("click SettingsButton", "show");
        Assert.Contains("SoundButton/On", shown);
        Assert.Contains("VibrationToggle toggle=on", shown);
        Assert.Contains("VibrationSwitch/On \"Vibration On\"", shown);
        Assert.Contains("Handheld vibrates", shown);
        Assert.Contains("AudioSource plays BootCollection", Logged("click ClassicButton", "step 0.5", Boot, "step 0.1"));
    }
}
