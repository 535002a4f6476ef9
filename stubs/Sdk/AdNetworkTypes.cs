// Stand-in for the ad networks' API types (GoogleMobileAds.Api, InMobiAds.Api) that the client
// interfaces in src/ name; no ad network is reachable here, so they carry nothing.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}

namespace InMobiAds.Api
{
    public class AdLoadFailedEventArgs : EventArgs
    {
    }

    public class AdInteractionEventArgs : EventArgs
    {
    }

    public class AdRewardActionCompletedEventArgs : EventArgs
    {
    }
}
