// Plain stand-in for the Google Mobile Ads plugin: ads load at once and call back.
using System;
using UnityEngine;

public enum GADBannerSize { BANNER }

public class GoogleMobileAdBanner
{
    public Action<GoogleMobileAdBanner> OnLoadedAction;
    public Action<GoogleMobileAdBanner> OnFailedLoadingAction;
}

public static class GoogleMobileAd
{
    public static void Init() { }
    public static void AddTestDevice(string deviceId) { }

    /// <summary>The banner loads on the next frame, once the caller has set its handlers.</summary>
    public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        var b = new GoogleMobileAdBanner();
        Later.Do(() => b.OnLoadedAction?.Invoke(b));
        return b;
    }
}

public class AndroidAdMobController
{
    public Action OnRewardedVideoLoaded;
    public Action OnRewardedVideoAdClosed;
    public Action<int> OnRewardedVideoAdFailedToLoad;

    public void LoadRewardedVideo() => OnRewardedVideoLoaded?.Invoke();
    public void ShowRewardedVideo() => OnRewardedVideoAdClosed?.Invoke();
}

namespace SA.Common.Pattern
{
    public static class Singleton<T> where T : new()
    {
        public static readonly T Instance = new T();
    }
}
