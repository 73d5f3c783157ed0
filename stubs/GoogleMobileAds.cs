/*
 * Stand-in for the Google Mobile Ads plug-in (namespace GoogleMobileAds.Api): no network and no ad server.
 * An interstitial loads at once, and showing it prints "ad: interstitial shown" and unloads it.
 */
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
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) => loaded = true;

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (loaded) System.Console.WriteLine("ad: interstitial shown");
            loaded = false;
        }

        public void Destroy() => loaded = false;
    }
}
