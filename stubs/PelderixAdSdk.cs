// Stand-in for the ad SDK: no ad service is reached; each call logs what was asked.
using System;

namespace PelderixAdSdk
{
    public static class MelrovikAds
    {
        public static void destroyBanners() => Console.WriteLine("Ads: banners destroyed");

        public static void getInterestitial(string placement) => Console.WriteLine("Ads: interstitial " + placement);

        public static void removeAllAds() => Console.WriteLine("Ads: all ads removed");
    }
}
