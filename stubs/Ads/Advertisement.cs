// Plain stand-in for Unity Ads: a video is always ready and is always watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId) => true;

        /// <summary>The viewer watches it; the result comes on the next frame, after the caller's own steps.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ads: video " + placementId + " shown");
            Later.Do(() => options?.resultCallback?.Invoke(ShowResult.Finished));
        }
    }
}
