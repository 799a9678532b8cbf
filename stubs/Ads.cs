// Stand-ins for the four ad services the scripts call (Unity Ads, Heyzap, AdMob and StartApp), not
// the vendors' code. Nothing goes over the network: an ad is ready once it has been asked for (load,
// fetch, initialise), and showing it prints a line naming the service and uses it up.
using System;

namespace AdStandIns
{
    class Ad
    {
        readonly string service;
        bool ready;

        public Ad(string service) { this.service = service; }

        public void Ask() { ready = true; }

        public bool Ready => ready;

        public void Show()
        {
            if (ready) Console.WriteLine("Ad shown: " + service);
            ready = false;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static readonly AdStandIns.Ad ad = new AdStandIns.Ad("Unity Ads");

        public static void Initialize(string gameId, bool testMode) { ad.Ask(); }
        public static bool IsReady() => ad.Ready;
        public static void Show() { ad.Show(); }
    }
}

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static void Start(string publisherId, int flags) { }
    }

    public static class HZInterstitialAd
    {
        static readonly AdStandIns.Ad ad = new AdStandIns.Ad("Heyzap");

        public static void Fetch() { ad.Ask(); }
        public static bool IsAvailable() => ad.Ready;
        public static void Show() { ad.Show(); }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        readonly AdStandIns.Ad ad = new AdStandIns.Ad("AdMob");

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { ad.Ask(); }
        public bool IsLoaded() => ad.Ready;
        public void Show() { ad.Show(); }
        public void Destroy() { Console.WriteLine("Ad destroyed: AdMob"); }
    }
}

namespace StartApp
{
    public static class StartAppWrapper
    {
        static readonly AdStandIns.Ad ad = new AdStandIns.Ad("StartApp");

        public static void init() { }
        public static void loadAd() { ad.Ask(); }
        public static void showAd() { ad.Show(); }
    }
}
