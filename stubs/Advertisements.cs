// Stand-in for the Unity Ads SDK: there is no ad network here, so an ad is printed, not shown.
using System;
using System.Linq;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        private static string gameId;

        public static void Initialize(string gameId)
        {
            Advertisement.gameId = gameId;
        }

        // Unity Ads game ids are digits, so ads are ready only once one of those is given.
        public static bool IsReady()
        {
            return !string.IsNullOrEmpty(gameId) && gameId.All(char.IsDigit);
        }

        public static void Show()
        {
            Show("video", null);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            bool ready = IsReady();
            if (ready)
            {
                Debug.Log("Unity Ads shows " + placementId);
            }
            options?.resultCallback?.Invoke(ready ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
