// Stand-in for the ad network's SDK that eAds shows through; no ad service is reached. A rewarded
// video is ready once the network is started, and one that is shown is watched to the end.
using System;

namespace Ads
{
    public static class AdNetwork
    {
        static bool started;

        public static void Start() => started = true;

        public static bool VideoReady() => started;

        public static void ShowVideo(Action<bool> watched)
        {
            Console.WriteLine(started ? "Ad: rewarded video watched" : "Ad: no video ready");
            watched(started);
        }

        public static void ShowInterstitial() => Console.WriteLine("Ad: interstitial shown");
    }
}
