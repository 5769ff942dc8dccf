// Stands in for the three mobile-ads types that the ad loader contract (IAdLoaderClient) names:
// its failure and custom-template event arguments and its request. Nothing here loads an ad.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    public class AdRequest { }
}
