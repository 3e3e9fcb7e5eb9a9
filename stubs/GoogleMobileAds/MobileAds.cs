// Stands in for the Google Mobile Ads SDK (GoogleMobileAds.Api): the rewarded video ad that AdsAgent
// loads and shows. No ad network is reached; AdsStandIn's settings decide whether an ad loads and
// whether a shown ad runs to its reward. Events are raised synchronously, inside LoadAd and Show.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static string AppId { get; private set; }

        /// <summary>
        /// Only records the id; the SDK's Initialize starts the SDK itself.
        /// </summary>
        public static void Initialize(string appId)
        {
            AppId = appId;
        }
    }

    public class AdRequest
    {
        public List<string> TestDevices { get; private set; }

        AdRequest(List<string> testDevices)
        {
            TestDevices = testDevices;
        }

        public class Builder
        {
            readonly List<string> testDevices = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                testDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(new List<string>(testDevices));
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// Carries no Type or Amount here, unlike the SDK's Reward, which gives both.
    /// </summary>
    public class Reward : EventArgs
    {
    }

    public class RewardBasedVideoAd
    {
        static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
        bool loaded;

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        /// <summary>
        /// This stub never raises it; the SDK raises it when a click on the ad leaves the app.
        /// </summary>
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            if (AdsStandIn.FailToLoad)
            {
                loaded = false;
                Console.WriteLine("ads: rewarded video " + adUnitId + " failed to load");
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                return;
            }
            loaded = true;
            Console.WriteLine("ads: rewarded video " + adUnitId + " loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Plays the loaded ad: opens, starts, rewards unless AdsStandIn.Interrupt is set, closes.
        /// </summary>
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            bool interrupted = AdsStandIn.Interrupt;
            Console.WriteLine("ads: showing rewarded video" + (interrupted ? " (interrupted)" : string.Empty));
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            if (!interrupted)
            {
                OnAdRewarded?.Invoke(this, new Reward());
            }
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
