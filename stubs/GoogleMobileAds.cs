// Stand-in for the Google Mobile Ads plug-in: there is no ad service here, so a banner only prints what
// it would do.
using System;

namespace GoogleMobileAds.Common { }

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Bottom,
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { Console.WriteLine("Banner requested: " + adUnitId); }
        public void Hide() { Console.WriteLine("Banner hidden"); }
        public void Destroy() { Console.WriteLine("Banner destroyed"); }
    }
}
