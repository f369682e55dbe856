// Stand-in for the AdColony SDK (an ad service: not rebuilt), with only the members AdsManager
// calls. It prints what it shows. A request in a configured zone is filled at once; an ad is shown
// once and then expires. Which zones reward the viewer is set, as on AdColony's dashboard, in
// rewardedZones.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdColony
{
    public class AppOptions { }

    public class AdOptions { }

    public class InterstitialAd
    {
        public string ZoneId { get; private set; }

        internal InterstitialAd(string zoneId) { ZoneId = zoneId; }
    }

    public static class Ads
    {
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action<InterstitialAd> OnExpiring;
        public static event Action<string, bool, string, int> OnRewardGranted;
        public static readonly HashSet<string> rewardedZones = new HashSet<string>();
        static readonly HashSet<string> zones = new HashSet<string>();

        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
        {
            zones.UnionWith(zoneIds);
        }
        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            if (zoneId != null && zones.Contains(zoneId))
                OnRequestInterstitial?.Invoke(new InterstitialAd(zoneId));
        }
        public static void ShowAd(InterstitialAd ad)
        {
            EngineHost.Print("AdColony: showing " + ad.ZoneId);
            // The reward of 1 "coins" is the one set on the dashboard.
            if (rewardedZones.Contains(ad.ZoneId))
                OnRewardGranted?.Invoke(ad.ZoneId, true, "coins", 1);
            OnExpiring?.Invoke(ad);
        }

        internal static void Forget()
        {
            OnRequestInterstitial = null;
            OnExpiring = null;
            OnRewardGranted = null;
            zones.Clear();
            rewardedZones.Clear();
        }
    }
}
