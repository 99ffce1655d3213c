// Stand-in for the AdColony ad service: no ad ever fills, so no request is answered and the
// scripts' own no-ad paths run.
using System;

namespace AdColony
{
    public enum AdOrientationType { AdColonyOrientationPortrait, AdColonyOrientationLandscape, AdColonyOrientationAll }

    public class AppOptions
    {
        public AdOrientationType AdOrientation;
    }

    public class AdOptions
    {
        public bool ShowPrePopup, ShowPostPopup;
    }

    public class InterstitialAd
    {
        public string ZoneId;
    }

    public static class Ads
    {
        public static event Action<string, bool, string, int> OnRewardGranted;
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action<InterstitialAd> OnExpiring;

        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds) { }

        /// <summary>No ad fills: OnRequestInterstitial never comes.</summary>
        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions) { }

        public static void ShowAd(InterstitialAd ad) { }
    }
}
