// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): an ad loads at once, Show prints a line;
// no network.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            Console.WriteLine("ad: interstitial shown");
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
