/*
 * Applies Remote Settings to the ad setup each time Unity raises its Updated event. The handler
 * first disables the scene's AdManagerCombine and Purchaser components, then reads the
 * Android-side keys into the static properties. It compares each value with a PlayerPrefs string,
 * using "ASD" as the default for a missing key, and saves any value that differs. It then pushes
 * the IDs and flags to AdManagerCombine.instance, logs and displays them, and re-enables both
 * components. The static properties are the shared state other code can read once an update has
 * arrived.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Listens for Remote Settings updates and copies each value into a static property. Changed values
/// are stored in PlayerPrefs (the first Unity Ads id also re-initialises Unity Ads), the ad IDs and
/// flags are pushed to AdManagerCombine.instance, and everything is shown in the text field.
/// </summary>
public class UnityRemoteSetting : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so if several objects carry this component, whichever wakes last is the one
    /// stored.
    /// </summary>
    public static UnityRemoteSetting instance { get; set; }

    /////Android_ID//////////
    public static string AppID { get; private set; }
    public static string BannerID { get; private set; }
    public static string InterstrialID { get; private set; }
    public static string RewardID { get; private set; }
    public static bool IsTesting { get; private set; }
    public static bool onlyUnity { get; private set; }
    public static bool NoGoogleAds { get; private set; }
    public static string NoAdsIAP { get; private set; }
    public static string BannerSize { get; private set; }

    /////IOS_ID//////////
    public static string AppID_IOS { get; private set; }
    public static string BannerID_IOS { get; private set; }
    public static string InterstrialID_IOS { get; private set; }
    public static string RewardID_IOS { get; private set; }
    public static bool IsTesting_IOS { get; private set; }
    public static bool onlyUnity_IOS { get; private set; }
    public static bool NoGoogleAds_IOS { get; private set; }
    public static string NoAdsIAP_IOS { get; private set; }
    public static string C50IAP_IOS { get; private set; }
    public static string C100IAP_IOS { get; private set; }
    public static string C150IAP_IOS { get; private set; }
    public static string C200IAP_IOS { get; private set; }
    public static string C250IAP_IOS { get; private set; }
    public static string BannerSize_IOS { get; private set; }


    public static string Unity_Android_ID { get; private set; }
    public static string Unity_IOS_ID { get; private set; }
    public static string URL_IOS { get; private set; }
    public Text text;
    private void Awake()
    {
        instance = this;
        // The handler runs on every Updated event, so it can run more than once in a session; each
        // run repeats the whole sequence below.
        RemoteSettings.Updated += HandleRemoteUpdate;
    }

    public void HandleRemoteUpdate()
    {
        // FindObjectOfType returns null when no such component exists, so both AdManagerCombine
        // and Purchaser must be present in the scene or these lines throw before any setting is
        // read.
        FindObjectOfType<AdManagerCombine>().enabled = false;
        FindObjectOfType<Purchaser>().enabled = false;
        AppID = RemoteSettings.GetString("Appid");
        BannerID = RemoteSettings.GetString("Bannerid");
        InterstrialID = RemoteSettings.GetString("InterID");
        RewardID = RemoteSettings.GetString("RewardID");
        IsTesting = RemoteSettings.GetBool("isTesting");
        onlyUnity = RemoteSettings.GetBool("onlyUnity");
        NoGoogleAds = RemoteSettings.GetBool("NoGoogleAds");
        NoAdsIAP = RemoteSettings.GetString("NoAdsIAP");
        BannerSize = RemoteSettings.GetString("BannerSize");
        Unity_Android_ID =
            RemoteSettings.GetString("Unity_Android_ID");
        // Bools are stored as their ToString form, "True" or "False". On a first run the key is
        // missing, so "ASD" never equals either value and the flag is saved and copied to the ad
        // manager.
        if (PlayerPrefs.GetString("isTesting", "ASD") != IsTesting.ToString())
        {
            PlayerPrefs.SetString("isTesting", IsTesting.ToString());
            if (PlayerPrefs.GetString("isTesting") == "True")
            {
                AdManagerCombine.instance.isTesting = true;
            }
            else
            {
                AdManagerCombine.instance.isTesting = false;
            }
        }

        // In the else branch the stored value already equals AppID, so both branches hand the ad
        // manager the same string. Example: stored "x", remote "y" gives store "y", push "y";
        // stored "y", remote "y" gives push "y".
        if (PlayerPrefs.GetString("Appid", "ASD") != AppID)
        {
            PlayerPrefs.SetString("Appid", AppID);
            AdManagerCombine.instance.Appid = AppID;
        }
        else
        {
            AdManagerCombine.instance.Appid = PlayerPrefs.GetString("Appid");
        }

        if (PlayerPrefs.GetString("bannerid", "ASD") != BannerID)
        {
            PlayerPrefs.SetString("bannerid", BannerID);
            AdManagerCombine.instance.bannerid = BannerID;
        }
        else
        {
            AdManagerCombine.instance.bannerid = PlayerPrefs.GetString("bannerid");
        }

        if (PlayerPrefs.GetString("interstitialid", "ASD") != InterstrialID)
        {
            PlayerPrefs.SetString("interstitialid", InterstrialID);
            AdManagerCombine.instance.interstitialid = InterstrialID;
        }
        else
        {
            AdManagerCombine.instance.interstitialid =
                PlayerPrefs.GetString("interstitialid");
        }

        if (PlayerPrefs.GetString("rewardvideoid", "ASD") != RewardID)
        {
            PlayerPrefs.SetString("rewardvideoid", RewardID);
            AdManagerCombine.instance.rewardvideoid = RewardID;
        }
        else
        {
            AdManagerCombine.instance.rewardvideoid = PlayerPrefs.GetString("rewardvideoid");
        }

        // NoGoogleAds and NoAdsIAP are only persisted here; neither is passed to the ad manager in
        // this method.
        if (PlayerPrefs.GetString("NoGoogleAds", "ASD") != NoGoogleAds.ToString())
        {
            PlayerPrefs.SetString("NoGoogleAds", NoGoogleAds.ToString());

        }
        if (PlayerPrefs.GetString("NoAdsIAP", "ASD") != NoAdsIAP)
        {
            PlayerPrefs.SetString("NoAdsIAP", NoAdsIAP);
        }


        // These unconditional assignments overwrite whatever the comparison blocks above set. The
        // ad manager therefore always ends with the freshly fetched remote values, while the
        // blocks above only decide what gets written to PlayerPrefs.
        AdManagerCombine.instance.Appid = AppID;
        AdManagerCombine.instance.bannerid = BannerID;
        AdManagerCombine.instance.interstitialid = InterstrialID;
        AdManagerCombine.instance.rewardvideoid = RewardID;
        AdManagerCombine.instance.isTesting = IsTesting;
        AdManagerCombine.instance.onlyUnity = onlyUnity;



        // Initialize is called only when no id has been stored before. If a different id is
        // already stored, for example "abc" with a remote value of "xyz", only PlayerPrefs is
        // updated and Unity Ads is not re-initialised here.
        if (PlayerPrefs.GetString("Unity_Android_ID", "ASD") != Unity_Android_ID)
        {
            // Nothing stored yet: UnityAds.Awake initialised Unity Ads with the "ASD" placeholder.
            if (PlayerPrefs.GetString("Unity_Android_ID", "ASD") == "ASD")
            {
                Advertisement.Initialize(Unity_Android_ID);
            }
            PlayerPrefs.SetString("Unity_Android_ID", Unity_Android_ID);
        }



        // The PrefsIAP entry reads NoAdsIAP back from PlayerPrefs, with the remote value as the
        // default. It was saved above when different, so it normally matches NoAdsIAP.
        Debug.Log("AppID = " + AppID +
                    "\nBannerID = " + BannerID +
                    "\nInterID = " + InterstrialID +
                    "\nRewardID = " + RewardID +
                    " \nTesting = " + IsTesting +
                    "\nOnlyUnity = " + onlyUnity +
                    "\nUnity_Android = " + Unity_Android_ID +
                    "\nUnity_IOS = " + Unity_IOS_ID +
                    "\nBannerSize = " + BannerSize +
                    "\nNoAdsIAP = " + NoAdsIAP +
                    "\nPrefsIAP " + PlayerPrefs.GetString("NoAdsIAP", NoAdsIAP));

        // The text field must be assigned in the Inspector; if it is null, this line throws and
        // the two components disabled at the start are never re-enabled.
        text.text = "AppID = " + AppID +
                    "\nBannerID = " + BannerID +
                    "\nInterID = " + InterstrialID +
                    "\nRewardID = " + RewardID +
                    " \nTesting = " + IsTesting +
                    "\nOnlyUnity = " + onlyUnity +
                    "\nUnity_Android = " + Unity_Android_ID +
                    "\nUnity_IOS = " + Unity_IOS_ID +
                    "\nBannerSize = " + BannerSize +
                    "\nNoAdsIAP = " + NoAdsIAP;

        // Re-enabling happens only after every ID and flag has been assigned. Any OnEnable these
        // components define therefore sees the new values, not the ones from before the update.
        FindObjectOfType<AdManagerCombine>().enabled = true;
        FindObjectOfType<Purchaser>().enabled = true;



    }
}
