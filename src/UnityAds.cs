/*
 * Shows Unity ads and, when a Unity ad cannot be shown, can hand off to AdManagerCombine.instance.
 * It also shares a text message through NativeShare, optionally with a screenshot. Awake
 * initializes the Advertisement SDK with an ID read from PlayerPrefs and publishes the instance
 * through the static UA property, which is how other scripts reach ShowAds, ShowRewardedVideo and
 * Share. The share coroutine waits on isFocus, which OnApplicationFocus keeps updated.
 */
using System.Collections;
using System.Text;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour
{
    private bool isProcessing = false;// 이미지를 공유할 수 있는 프로세스가 동작중인지 확인하는 변수
    private bool isFocus = false;// 모바일 플랫폼이 정지했다가 동작상태로 돌아왔을때를 확인하는 변수
    public bool PhotoOn = false;
    #region adsGame
    public static UnityAds UA
    {
        get; set;
    }
    void Awake()
    {
        Advertisement.Initialize(PlayerPrefs.GetString("Unity_Android_ID", "ASD"));
        // UA holds whichever instance woke last, so a second UnityAds replaces the first.
        UA = this;
    }

    public void ShowAds()
    {
        // When the Ads key is missing it reads as 0, so ads show by default, and setting it to 1
        // turns them off.
        if (PlayerPrefs.GetInt("Ads", 0) != 1)
        {
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }
            else
            {
                // The fallback needs NoGoogleAds to be exactly "False" and onlyUnity to be true. A
                // missing key returns the default, which never equals "False", so there is no
                // fallback.
                if ((PlayerPrefs.GetString("NoGoogleAds", "ASD") == "False") && UnityRemoteSetting.onlyUnity)
                {
                    AdManagerCombine.instance.ADMOB_InterStritial();
                }
                else
                    Debug.Log("Fail");
            }
        }
    }

    public void ShowRewardedVideo()
    {
        if (PlayerPrefs.GetInt("Ads", 0) != 1)
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            // Unlike ShowAds, this method makes no IsReady check, and HandleShowResult receives
            // the outcome.
            Advertisement.Show("rewardedVideo", options);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            savepoint();
            Debug.Log("Video completed - Offer a reward to the player");
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
            // This applies the same fallback rule as ShowAds, but calls the rewarded variant.
            if (PlayerPrefs.GetString("NoGoogleAds", "ASD") == "False" && UnityRemoteSetting.onlyUnity)
            {
                AdManagerCombine.instance.ADMOB_RewardVideo();
            }
            else
                Debug.Log("Fail");
        }
    }
    public void MoreApps()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
    }
    IEnumerator ShareScreenshot()// 코루틴 함수(일정 조건이 끝날때까지 함수 진행상황을 일시정지 기능)
    {
        isProcessing = true;

        // ReadPixels must run after the frame has rendered, so the capture waits until the end of
        // the frame.
        yield return new WaitForEndOfFrame();// 계산이 종료될때까지 대기

        string filePath = string.Empty;
        if (PhotoOn)
        {
            Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

            screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            screenTexture.Apply();

            filePath = System.IO.Path.Combine(Application.persistentDataPath, Application.productName + " img{0}.png");
            System.IO.File.WriteAllBytes(filePath, screenTexture.EncodeToPNG());
            Debug.Log(filePath);
            // Once the PNG bytes are on disk, the texture is released.
            Destroy(screenTexture);
        }
        // When PhotoOn is false, filePath stays empty and only the text is shared.
        if (PhotoOn)
            new NativeShare().AddFile(filePath, null).SetText("Check out this Awesome Game \n https://play.google.com/store/apps/details?id=" + Application.identifier).Share();
        else
            new NativeShare().SetText("Check out this Awesome Game \n https://play.google.com/store/apps/details?id=" + Application.identifier).Share();

        // If the app has not lost focus yet, this wait ends at once.
        yield return new WaitUntil(() => isFocus);

        isProcessing = false;

        yield break;
    }

    void OnApplicationFocus(bool focus)
    {
        isFocus = focus;
    }

    /// <summary>
    /// Each call starts a new coroutine regardless of isProcessing.
    /// </summary>
    public void Share()
    {
        StartCoroutine(ShareScreenshot());
    }
    public void savepoint()
    {
    }
    #endregion
}
