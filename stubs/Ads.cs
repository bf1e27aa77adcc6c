// Stand-ins for the ad services, not rebuilt: Google Mobile Ads (AdMob) and Chartboost. No ad is
// loaded or ready unless a test's own call says so; each Show prints which network showed what.
using System;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        public AdRequest request;
        public bool shown;
        public BannerView(string adUnitId, AdSize adSize, Enum position) { }
        public void LoadAd(AdRequest request) => this.request = request;
        public void Show() { shown = true; Console.WriteLine("AdMob shows the banner"); }
    }

    public class InterstitialAd
    {
        public AdRequest request;
        /// <summary>Whether an ad has loaded: only a test's own call sets it.</summary>
        public bool loaded, destroyed;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => this.request = request;
        public bool IsLoaded() => loaded;
        public void Show() { loaded = false; Console.WriteLine("AdMob shows an interstitial"); }
        public void Destroy() => destroyed = true;
    }

    public class AdFailedToLoadEventArgs : EventArgs { }
    public class CustomNativeEventArgs : EventArgs { }
}

namespace ChartboostSDK
{
    public enum CBLocation { Default }
    public enum CBMediation { AdMob }

    public static class Chartboost
    {
        /// <summary>Whether an interstitial is cached: only a test's own call sets it.</summary>
        public static bool cached;
        public static void setAutoCacheAds(bool autoCacheAds) { }
        public static void setMediation(CBMediation mediation, string version) { }

        public static void showInterstitial(CBLocation location)
        {
            Console.WriteLine(cached ? "Chartboost shows an interstitial at " + location : "Chartboost has no interstitial to show at " + location);
            cached = false;
        }
    }
}
