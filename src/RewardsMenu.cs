/*
 * Grants chips from a once-per-calendar-day reward and from completed rewarded videos, sending
 * each grant to the users manager as a third-party transaction. The last daily collection time is
 * stored locally in PlayerPrefs as ticks. The daily button is enabled or disabled from that time
 * whenever the reward panel opens.
 */
using System;
using ServerApplication;
using UnityEngine;

public class RewardsMenu : MonoBehaviour
{
    public UIButton dailyRewardButton;
    public Panel rewardPanel;
    public PopUp popup;
    public int dailyRewardChips = 100;
    public int videoRewardChips = 250;

    /// <summary>
    /// Ticks are saved as a string under "drct". With no saved key, the getter returns DateTime's
    /// zero value, year 1, which never matches today.
    /// </summary>
    DateTime lastDailyRewardCollectTime
    {
        get
        {
            DateTime lastTime = new DateTime();
            if (PlayerPrefs.HasKey("drct"))
            {
                lastTime = lastTime.Add(TimeSpan.FromTicks(long.Parse(PlayerPrefs.GetString("drct"))));
            }

            return lastTime;
        }

        set
        {
            PlayerPrefs.SetString("drct", value.Ticks.ToString());
        }
    }

    private void OnEnable()
    {
        AdsAgent.RewardVideoClosed += AdsAgent_RewardVideoClosed;
        rewardPanel.Activated += RewardPanel_Activated;
        dailyRewardButton.Clicked += OnDailyRewardButtonClick;
    }

    private void OnDisable()
    {
        AdsAgent.RewardVideoClosed -= AdsAgent_RewardVideoClosed;
        rewardPanel.Activated -= RewardPanel_Activated;
        dailyRewardButton.Clicked -= OnDailyRewardButtonClick;
    }

    void RewardPanel_Activated()
    {
        // Compares local calendar dates only, so a claim at 23:59 allows the next claim one minute
        // later at midnight.
        if (lastDailyRewardCollectTime.Day == DateTime.Now.Day
            && lastDailyRewardCollectTime.Month == DateTime.Now.Month
            && lastDailyRewardCollectTime.Year == DateTime.Now.Year)
        {
            dailyRewardButton.SetDisabled();
        }
        else
        {
            dailyRewardButton.SetEnabled();
        }
    }

    void OnDailyRewardButtonClick()
    {
        popup.Show("Congrats!", string.Format("{0} chips will be credited to your account.", dailyRewardChips), "Great!");
        // The claim time is stored and the button disabled locally; no reply to the transaction
        // below is awaited.
        lastDailyRewardCollectTime = DateTime.Now;
        dailyRewardButton.SetDisabled();

        PhotonConnection.SendMessage(GameStatics.Components.UsersManager, 0, new UsersStatics.Messages.ThirdPartyTransaction()
        {
            amount = dailyRewardChips,
            source = "dailyReward",
            timestamp = DateTime.UtcNow.Ticks
        });
    }

    void AdsAgent_RewardVideoClosed(bool completed)
    {
        if(completed)
        {
            // The transaction is stamped with UTC ticks, while the daily check uses local time.
            PhotonConnection.SendMessage(GameStatics.Components.UsersManager, 0, new UsersStatics.Messages.ThirdPartyTransaction()
            {
                amount = videoRewardChips,
                source = "videoAd",
                timestamp = DateTime.UtcNow.Ticks
            });

            // The congratulation popup appears one second after the video closes.
            new Delayed.Action(() =>
            {
                popup.Show("Congrats!", string.Format("{0} chips will be credited to your account.", videoRewardChips), "Great!");
            }, 1f);
        }
        else
        {
            Toast.Show("Video was interrupted!");
        }
    }
}
