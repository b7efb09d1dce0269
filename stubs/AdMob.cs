// Stand-in for the AdMob SDK, only as AdManagerCombine calls it: there is no ad network here, so
// the ad it would show is printed.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Show(string format, string adUnitId, bool isTest)
        {
            Debug.Log("AdMob " + format + " " + adUnitId + (isTest ? " (test ad)" : ""));
        }
    }
}
