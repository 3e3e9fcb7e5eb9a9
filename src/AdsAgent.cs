/*
 * Drives rewarded video ads through Google Mobile Ads with entirely static state shared by every
 * AdsAgent. The first Awake initializes the SDK, attaches handlers to the single
 * RewardBasedVideoAd and requests an ad. A loaded ad sets rewardVideoAvailable, which interface
 * code such as RewardVideoAdButton watches. PlayRewardVideo clears that flag and shows the ad, the
 * reward callback marks the view as finished, and closing the ad raises RewardVideoClosed with
 * that result and schedules the next request.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class AdsAgent : MonoBehaviour
{
    private static RewardBasedVideoAd rewardBasedVideo;
    public static ObservableBool rewardVideoAvailable = new ObservableBool(false);
    /// <summary>
    /// Static so that only the first AdsAgent to wake sets things up; later instances would
    /// otherwise attach every handler again.
    /// </summary>
    static bool init = true;
    static bool finishedARewardVideo = false;

    public static event Action<bool> RewardVideoClosed;

    void Awake()
    {
        if (init)
        {
            string appId = "YOUR_ADMOB_APP_ID";

            MobileAds.Initialize(appId);

            rewardBasedVideo = RewardBasedVideoAd.Instance;

            // Called when an ad request has successfully loaded.
            rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            // Called when an ad request failed to load.
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            // Called when an ad is shown.
            rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
            // Called when the ad starts to play.
            rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
            // Called when the user should be rewarded for watching a video.
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            // Called when the ad is closed.
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            // Called when the ad click caused the user to leave the application.
            rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

            RequestRewardBasedVideo();

            // Cleared only after setup, so this block runs once per process.
            init = false;
        }
    }

    static void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        // Every subscriber to rewardVideoAvailable is notified, which enables reward buttons.
        rewardVideoAvailable.Value = true;
    }

    static void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    static void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    static void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
    }

    static void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // The next ad is requested through Delayed.Action with a value of 15 instead of
        // immediately, so rewardVideoAvailable stays false until it loads.
        new Delayed.Action(RequestRewardBasedVideo, 15);

        if (RewardVideoClosed != null)
        {
            // Subscribers get true only if the rewarded callback fired before this close.
            RewardVideoClosed(finishedARewardVideo);
        }

        // Reset so the next ad starts as not rewarded.
        finishedARewardVideo = false;
    }

    static void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        finishedARewardVideo = true;
    }

    static void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }

    static void RequestRewardBasedVideo()
    {
        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
        AdRequest request = new AdRequest.Builder()
            .AddTestDevice("YOUR_TEST_DEVICE_ID")
            .Build();

        // The result arrives through OnAdLoaded or OnAdFailedToLoad, not as a return value.
        rewardBasedVideo.LoadAd(request, adUnitId);
    }

    public static void PlayRewardVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            // Cleared before Show so the button is disabled while the ad plays.
            rewardVideoAvailable.Value = false;
            rewardBasedVideo.Show();
        }
        else
        {
            // No ad is loaded, so a Toast message is shown instead.
            Toast.Show("Failed to load video!");
        }
    }
}
