/*
 * Keeps a UIButton enabled only while a rewarded video is loaded, and plays the video when it is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UIButton))]
public class RewardVideoAdButton : MonoBehaviour
{
    public UIButton button;

    void OnEnable()
    {
        if (button == null)
        {
            button = GetComponent<UIButton>();
        }

        // Syncs with the current availability first, since Updated only fires on later changes.
        UpdateButton();

        AdsAgent.rewardVideoAvailable.Updated += UpdateButton;
        button.Clicked += PlayVideo;
    }

    void OnDisable()
    {
        // Subscribing in OnEnable and unsubscribing here keeps the pairs balanced, so re-enabling
        // never double-subscribes and the static event holds no hidden buttons.
        AdsAgent.rewardVideoAvailable.Updated -= UpdateButton;
        button.Clicked -= PlayVideo;
    }

    void UpdateButton()
    {
        if (AdsAgent.rewardVideoAvailable.Value)
        {
            button.SetEnabled();
        }
        else
        {
            button.SetDisabled();
        }
    }

    void PlayVideo()
    {
        AdsAgent.PlayRewardVideo();
    }
}
