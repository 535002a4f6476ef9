// Stand-in for the ad SDK (TJAds): no ad network is reachable here, so nothing is shown and a
// rewarded ad answers "没有广告" (no ad).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VELMENEX.DevKit
{
    public static class TJAds
    {
        public enum Place
        {
            默认,
            Banner
        }

        public class Param
        {
            public Place place = Place.默认;
            public Dictionary<EventType, Action> cbi = new Dictionary<EventType, Action>();
        }

        /// <summary>Set when a no-ad purchase is owned.</summary>
        public static bool freeAd = false;

        public static void ShowNormal(Param param)
        {
            Debug.Log("TJAds.ShowNormal: no ad");
        }

        public static void ShowReward(Param param)
        {
            Debug.Log("TJAds.ShowReward: no ad");
            Action callback;
            if (param != null && param.cbi.TryGetValue(EventType.没有广告, out callback) && callback != null)
            {
                callback();
            }
        }

        public static void ShowBanner(Param param)
        {
            Debug.Log("TJAds.ShowBanner: no ad");
        }

        public static void RemoveBanner(Param param)
        {
        }
    }
}
