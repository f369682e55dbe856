// Stand-in for the Chartboost SDK (an ad service: not rebuilt), with only the members AdsManager
// calls. It prints what it shows. A rewarded video is there once cached and is used up by showing
// it; the viewer watches it to the end, which didCompleteRewardedVideo reports.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        readonly string location;

        CBLocation(string location) { this.location = location; }
        public override string ToString() { return location; }
    }

    public class Chartboost
    {
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        static readonly HashSet<CBLocation> cachedRewardedVideos = new HashSet<CBLocation>();

        public static void showInterstitial(CBLocation location) { EngineHost.Print("Chartboost: interstitial at " + location); }
        public static bool hasRewardedVideo(CBLocation location) { return cachedRewardedVideos.Contains(location); }
        public static void cacheRewardedVideo(CBLocation location) { cachedRewardedVideos.Add(location); }
        public static void showRewardedVideo(CBLocation location)
        {
            if (!cachedRewardedVideos.Remove(location))
                return;
            EngineHost.Print("Chartboost: rewarded video at " + location);
            // The reward of 1 is the amount set on the dashboard.
            didCompleteRewardedVideo?.Invoke(location, 1);
        }

        internal static void Forget()
        {
            didCompleteRewardedVideo = null;
            cachedRewardedVideos.Clear();
        }
    }
}
