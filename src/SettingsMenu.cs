/*
 * Shows on/off toggles for sound, vibration and chat, each as a pair of objects where exactly one
 * is active. Sound and chat are stored in PlayerPrefs with 0 meaning on and 1 meaning off.
 * Vibration state is read from and written to the global Vibration class, and each click flips
 * whichever object is currently shown.
 */
using UnityEngine;

public class SettingsMenu : MonoBehaviour
{

    /// <summary>
    /// A static flag shared by every instance; this class never reads it.
    /// </summary>
    public static bool newServer = true;

    public GameObject onVibration;
    public GameObject offVibration;
    public GameObject onSound;
    public GameObject offSound;
    public GameObject onChatBtn;
    public GameObject offChatBtn;

    void OnEnable()
    {
        // A missing key reads as 0, so sound defaults to on.
        if(PlayerPrefs.GetInt("sound", 0) == 0)
        {
            Sound(true);
        }
        else
        {
            Sound(false);
        }

        // global:: is needed because this class has its own method named Vibration.
        if (global::Vibration.Enabled)
        {
            Vibration(true);
        }
        else
        {
            Vibration(false);
        }

        if (PlayerPrefs.GetInt("Chat", 0) == 0)
        {
            Chat(true);
        }
        else
        {
            Chat(false);
        }
    }


    void Start()
    {
        // Applies the saved sound setting to the audio player when the component starts, even if
        // the toggle is never clicked.
        AudioPlayer.SetFx(PlayerPrefs.GetInt("sound", 0) == 0);
    }

    public void OnClickVibrationBtn()
    {
        // The visible object is treated as the current state, so the icons and the stored setting
        // must stay in step.
        if (onVibration.activeSelf)
        {
            global::Vibration.Set(false);
            Vibration(false);
        }
        else
        {
            global::Vibration.Set(true);
            Vibration(true);
        }

    }

    void Vibration(bool isVibrationEnable)
    {
        onVibration.SetActive(isVibrationEnable);
        offVibration.SetActive(!isVibrationEnable);
    }

    public void OnSoundButtonClick()
    {
        if (onSound.activeSelf)
        {
            AudioPlayer.SetFx(false);
            PlayerPrefs.SetInt("sound", 1);
            Sound(false);
        }
        else
        {
            AudioPlayer.SetFx(true);
            PlayerPrefs.SetInt("sound", 0);
            Sound(true);
        }
    }

    void Sound(bool isSoundEnable)
    {
        onSound.SetActive(isSoundEnable);
        offSound.SetActive(!isSoundEnable);
    }

    public void OnClickChatBtn()
    {
        if (onChatBtn.activeSelf)
        {
            // Stores 1 to turn chat off and 0 to turn it back on.
            PlayerPrefs.SetInt("Chat", 1);
            Chat(false);
        }
        else
        {
            PlayerPrefs.SetInt("Chat", 0);
            Chat(true);
        }
    }

    void Chat(bool isChatEnable)
    {
        onChatBtn.SetActive(isChatEnable);
        offChatBtn.SetActive(!isChatEnable);
    }
}
