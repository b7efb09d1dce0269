/*
 * Drives the game's scripts through Example.Start and judges them by three things: the console
 * text captured in Output, the files written under the test's temporary folder, and the state left
 * on named scene objects. The constructor resets EngineLoop, which also drops
 * RemoteSettings.Updated handlers, and points persistentDataPath at a fresh folder so PlayerPrefs
 * starts empty. It also redirects Console, through which the stub Debug prints. Helpers store
 * PlayerPrefs before Example.Start so Awake reads them, and feed Remote Settings from a file
 * written into the same folder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The scripts share static state (the scene, PlayerPrefs, the singletons): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example's scene, empty before, with a persistent data folder of its own.
public class GameTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own folder, and Dispose
    /// deletes it with its contents.
    /// </summary>
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;
    private readonly StringWriter console = new StringWriter();

    public GameTests()
    {
        EngineLoop.Clear();
        Application.persistentDataPath = folder;
        Console.SetOut(console);
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    private string Output => console.ToString();
    private static GameObject Game => GameObject.Find("Game");
    private static Transform Content => GameObject.Find("Content").transform;

    /// <summary>
    /// A null argument leaves its key unstored, so CoreData's Awake falls back to level 1. A value
    /// is stored as a string, which the stub's GetInt parses.
    /// </summary>
    private static void Start(int height = 1280, string level = null, string unityId = null)
    {
        if (level != null)
        {
            PlayerPrefs.SetString("openedLevel", level);
        }
        if (unityId != null)
        {
            PlayerPrefs.SetString("Unity_Android_ID", unityId);
        }
        // The width is fixed at 720 and there are two images, 500 and 600 high, which is where the
        // expected content size of 720 by 900 comes from.
        Example.Start(720, height, new[] { 500, 600 });
    }

    private void Remote(string lines)
    {
        // The same file is rewritten on each call. ReadPairs keeps only lines with '=', so an
        // empty string fetches no values but still raises Updated.
        string file = Path.Combine(folder, "remote.txt");
        File.WriteAllText(file, lines);
        RemoteSettings.ForceUpdate(file);
    }

    private static float Size(string camera) => GameObject.Find(camera).GetComponent<Camera>().orthographicSize;

    [Fact]
    public void MenuLogsAndPlayLoadsTheNextScene()
    {
        Start();
        GameObject.Find("Menu").SendMessage("PlayButtonClick");
        Assert.Contains("Menu Scene\n", Output);
        // "Loaded scene 1" is printed by the SceneManager stub with SceneTransition's default
        // nextScene. The next line must come straight after it from a receiver of the
        // OnLevelWasLoaded broadcast.
        Assert.Contains("Loaded scene 1\n1280 Size\n", Output);
    }

    [Fact]
    public void KeyDDeletesEverySavedKey()
    {
        Start(level: "5");
        // The key is down only for this one Frame. Storing level 5 first ensures the file held a
        // key before the press emptied it.
        EngineLoop.Press(KeyCode.D);
        EngineLoop.Frame();
        Assert.Equal("", File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt")));
    }

    // Every band runs in order and the last match wins; OnTopUICamera takes 9 and 11 for 8 and 10.
    [Theory]
    [InlineData(1280, 8f, 9f, 0f)]
    [InlineData(960, 6f, 6f, 0f)]
    [InlineData(1024, 6.676339f, 6.676339f, 0.5f)]
    [InlineData(2732, 10f, 11f, 0f)]
    [InlineData(3000, 5.32f, 5.32f, 0f)]
    [InlineData(2100, 5f, 5f, 0f)]
    public void LevelLoadFitsCamerasAndCanvasToScreenHeight(int height, float size, float onTop, float match)
    {
        Start(height);
        GameObject.Find("Menu").SendMessage("PlayButtonClick");
        // All three sizes are compared as one tuple, so a failure shows every camera at once.
        Assert.Equal((size, size, onTop), (Size("Main Camera"), Size("UICamera"), Size("OnTopUICamera")));
        Assert.Equal(match, GameObject.Find("Canvas").GetComponent<CanvasScaler>().matchWidthOrHeight);
        // Both camera positions are expected to be the same for every screen height.
        Assert.Equal(new Vector3(0, 1.46f, -20), GameObject.Find("UICamera").transform.position);
        Assert.Equal(new Vector3(0, .46f, -20), GameObject.Find("OnTopUICamera").transform.position);
    }

    [Fact]
    public void CanvasMatchStaysWidthWithoutTheOverlayCamera()
    {
        Start(1024);
        // Find matches by name only, so the renamed object stays in the scene but can no longer be
        // found as the overlay camera.
        GameObject.Find("OnTopUICamera").name = "Gone";
        // The match is set to 0.5 first, so the expected 0 shows that the level load writes it
        // back.
        GameObject.Find("Canvas").GetComponent<CanvasScaler>().matchWidthOrHeight = 0.5f;
        GameObject.Find("Menu").SendMessage("PlayButtonClick");
        Assert.Equal(0f, GameObject.Find("Canvas").GetComponent<CanvasScaler>().matchWidthOrHeight);
        Assert.Equal(6.676339f, Size("UICamera"));
    }

    [Theory]
    [InlineData("3", "", "AdMob rewarded video")]
    [InlineData("0", "onlyUnity=true", "Unity Ads shows rewardedVideo")]
    [InlineData("4", "", "1280 Size")]
    public void LevelLoadShowsRewardedVideoOnMultiplesOfThree(string level, string remote, string shown)
    {
        // "1234" is all digits, so the Advertisement stub reports ready and the Unity network can
        // show.
        Start(level: level, unityId: "1234");
        Remote(remote);
        GameObject.Find("Menu").SendMessage("PlayButtonClick");
        Assert.Contains("Loaded scene 1\n" + shown, Output);
    }

    // The first seven levels sit at zero; level 1 also moves the pointer; later ones sit 30 below it.
    [Theory]
    [InlineData("1", 0f, 375.5713f)]
    [InlineData("7", 0f, 300f)]
    [InlineData("8", 270f, 300f)]
    public void ScrollContentIsPlacedAndSizedFromItsImages(string level, float contentY, float pointerY)
    {
        Start(level: level);
        Assert.Equal(contentY, Content.position.y);
        Assert.Equal(pointerY, GameObject.Find("TargetPointer").transform.position.y);
        Assert.Equal(new Vector2(720, 900), ((RectTransform)Content).sizeDelta);
    }

    [Fact]
    public void CameraMoveDownScrollsToTheTargetTakenAfterOneSecondAndStops()
    {
        Start();
        // Start ran one frame, and these 61 bring time to 62/60 s. An Invoke of one second made
        // during the first frame, when time was 0, has therefore fired.
        Example.Frames(61);
        Content.position += new Vector3(0, -100, 0);
        Content.gameObject.SendMessage("CameraMoveDown");
        Example.Frames(30);
        Assert.InRange(Content.position.y, -40f, -30f);
        Example.Frames(100);
        Assert.InRange(Content.position.y, 2 - 7.6f, 2 - 7.3f);
        float stopped = Content.position.y;
        // Ten more frames must leave the position exactly unchanged, which shows the movement has
        // ended.
        Example.Frames(10);
        Assert.Equal(stopped, Content.position.y);
    }

    // On the first launch no id is stored yet: the one that Remote Settings fetch initialises Unity Ads.
    [Theory]
    [InlineData("1234", "")]
    [InlineData(null, "Unity_Android_ID=1234")]
    public void UnityAdsIsInitialisedWithTheStoredOrFetchedId(string unityId, string remote)
    {
        Start(unityId: unityId);
        Remote(remote);
        Assert.Same(Game.GetComponent<UnityAds>(), UnityAds.UA);
        // IsReady is true only for an all-digit game id. Passing therefore shows Initialize
        // received "1234", from PlayerPrefs in one case and from the fetched value in the other.
        Assert.True(Advertisement.IsReady());
    }

    // Unity's ad when ready; else AdMob's only for NoGoogleAds "False" with onlyUnity.
    [Theory]
    [InlineData("1234", "", "Unity Ads shows video\n")]
    [InlineData(null, "NoGoogleAds=false\nonlyUnity=true", "AdMob interstitial inter (test ad)\n")]
    [InlineData(null, "NoGoogleAds=false\nonlyUnity=false", "Fail\n")]
    [InlineData(null, null, "Fail\n")]
    public void ShowAdsTakesUnityThenAdMobThenFails(string unityId, string remote, string shown)
    {
        Start(unityId: unityId);
        if (remote != null)
        {
            // The extra keys give the AdMob path the id "inter" and the test flag, which both
            // appear in the expected line.
            Remote(remote + "\nInterID=inter\nisTesting=true");
        }
        Game.SendMessage("ShowAds");
        // EndsWith requires the expected line to be the last thing printed by ShowAds.
        Assert.EndsWith(shown, Output);
    }

    [Fact]
    public void StoredAdsOfOneShowsNoAd()
    {
        PlayerPrefs.SetString("Ads", "1");
        Start(unityId: "1234");
        Remote("NoGoogleAds=false\nonlyUnity=true");
        Game.SendMessage("ShowAds");
        Game.SendMessage("ShowRewardedVideo");
        // "shows" appears only in the Unity Ads stub's line and "AdMob" only in the AdMob stub's,
        // so neither network was reached.
        Assert.DoesNotContain("shows", Output);
        Assert.DoesNotContain("AdMob", Output);
    }

    [Theory]
    [InlineData("1234", "Video completed - Offer a reward to the player")]
    [InlineData(null, "Error: Video failed to show\nAdMob rewarded video reward\n")]
    public void RewardedVideoRewardsOrFallsBackToAdMob(string unityId, string shown)
    {
        Start(unityId: unityId);
        Remote("NoGoogleAds=false\nonlyUnity=true\nRewardID=reward");
        Game.SendMessage("ShowRewardedVideo");
        Assert.Contains(shown, Output);
    }

    [Fact]
    public void SkippedVideoWarnsWithoutReward()
    {
        Start();
        // SendMessage hands the enum value to HandleShowResult as its single argument.
        Game.SendMessage("HandleShowResult", ShowResult.Skipped);
        Assert.EndsWith("Warning: Video was skipped - Do NOT reward the player\n", Output);
    }

    [Fact]
    public void MoreAppsOpensTheStorePage()
    {
        Start();
        Game.SendMessage("MoreApps");
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Sample+Studio", Output);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ShareSendsTheScreenshotOnlyWithPhotoOnAndWaitsForFocus(bool photoOn)
    {
        Start();
        UnityAds ads = Game.GetComponent<UnityAds>();
        ads.PhotoOn = photoOn;
        // The private field is read by reflection and comes back boxed, so it is compared with
        // Assert.Equal against a boxed bool.
        Func<object> processing = () => typeof(UnityAds).GetField("isProcessing", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ads);
        // While focus is false, two frames must still leave isProcessing set. Focus returning and
        // one more frame must then clear it.
        EngineLoop.Broadcast("OnApplicationFocus", false);
        Game.SendMessage("Share");
        Example.Frames(2);
        Assert.Equal(true, processing());
        EngineLoop.Broadcast("OnApplicationFocus", true);
        EngineLoop.Frame();
        Assert.Equal(false, processing());
        // The file name starts with productName "ExampleGame" from Build and sits in the test's
        // own folder.
        string png = Path.Combine(folder, "ExampleGame img{0}.png");
        Assert.Contains("Share: Check out this Awesome Game \n https://play.google.com/store/apps/details?id=com.example.game", Output);
        Assert.Equal(photoOn, Output.Contains("Files: " + png));
        // Bytes 1 to 3 of a PNG file are the letters P, N and G of its signature, so this checks
        // that an encoded image was written.
        Assert.Equal(photoOn, File.Exists(png) && File.ReadAllBytes(png)[1..4] is [(byte)'P', (byte)'N', (byte)'G']);
    }

    [Fact]
    public void RemoteUpdateStoresPushesAndShowsTheValues()
    {
        Start();
        Remote("Appid=app\nBannerid=ban\nInterID=int\nRewardID=rew\nisTesting=true\nonlyUnity=true\nNoGoogleAds=false\nUnity_Android_ID=42");
        AdManagerCombine ads = AdManagerCombine.instance;
        Assert.Equal(("app", "ban", "int", "rew", true, true), (ads.Appid, ads.bannerid, ads.interstitialid, ads.rewardvideoid, ads.isTesting, ads.onlyUnity));
        // The fetched "true" and "false" are expected back capitalised, as bool.ToString writes
        // them. The InterID value is expected under the key "interstitialid".
        Assert.Equal(("True", "False", "42", "int"), (PlayerPrefs.GetString("isTesting"), PlayerPrefs.GetString("NoGoogleAds"),
            PlayerPrefs.GetString("Unity_Android_ID"), PlayerPrefs.GetString("interstitialid")));
        Assert.StartsWith("AppID = app\nBannerID = ban\nInterID = int", Game.GetComponent<Text>().text);
        Assert.True(ads.enabled && Game.GetComponent<Purchaser>().enabled);
    }

    // A stored value that differs is replaced; the ad manager always takes the fetched values.
    [Fact]
    public void RemoteUpdateGivesFetchedValuesOverStoredOnes()
    {
        // Both values are stored before Start, so they are in PlayerPrefs when the scripts wake.
        PlayerPrefs.SetString("isTesting", "True");
        PlayerPrefs.SetString("Appid", "old");
        Start();
        Remote("Appid=new\nisTesting=true");
        Assert.Equal("new", PlayerPrefs.GetString("Appid"));
        Assert.True(AdManagerCombine.instance.isTesting);
        // A second fetch with isTesting false must replace the stored "True" and also clear the ad
        // manager's flag.
        Remote("Appid=new\nisTesting=false");
        Assert.Equal(("new", "False", false), (AdManagerCombine.instance.Appid, PlayerPrefs.GetString("isTesting"), AdManagerCombine.instance.isTesting));
    }

    [Fact]
    public void SaveGameDataWritesTheStringWithBinaryFormatter()
    {
        Start();
        Game.SendMessage("SaveGameData", "hello");
        using FileStream file = File.OpenRead(Path.Combine(folder, "DATA.dat"));
        // DATA.dat is looked for in the test's persistent data folder and must deserialize back to
        // the string passed in.
        Assert.Equal("hello", new BinaryFormatter().Deserialize(file));
    }
}
