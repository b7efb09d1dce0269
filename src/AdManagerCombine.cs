using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Shows AdMob's ads with the ids that UnityRemoteSetting fills in, and picks the network for the
/// rewarded video.
/// </summary>
public class AdManagerCombine : MonoBehaviour
{
    public static AdManagerCombine instance;

    public string Appid, bannerid, interstitialid, rewardvideoid;
    public bool isTesting, onlyUnity;

    void Awake()
    {
        instance = this;
    }

    public void ADMOB_InterStritial()
    {
        MobileAds.Show("interstitial", interstitialid, isTesting);
    }

    public void ADMOB_RewardVideo()
    {
        MobileAds.Show("rewarded video", rewardvideoid, isTesting);
    }

    public void ShowRewardBasedVideo()
    {
        if (onlyUnity)
        {
            UnityAds.UA.ShowRewardedVideo();
        }
        else
        {
            ADMOB_RewardVideo();
        }
    }
}
