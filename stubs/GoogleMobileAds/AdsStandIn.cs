// Stands in for the ad network behind Google Mobile Ads: settings that decide what the
// RewardBasedVideoAd stand-in does.
public static class AdsStandIn
{
    // When set, LoadAd fails and raises OnAdFailedToLoad instead of OnAdLoaded.
    public static bool FailToLoad = false;

    // When set, a shown video closes without raising OnAdRewarded.
    public static bool Interrupt = false;
}
