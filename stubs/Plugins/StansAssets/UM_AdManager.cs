// Stand-in for Stan's Assets Ultimate Mobile ads, UM_AdManager (not the real asset): interstitials, banners and
// rewarded videos. An ad loads in a frame and is "shown" for a frame; a rewarded video always reports watched.
// Every call is recorded in Calls (tests read it) and logged.
using System;
using System.Collections;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class UM_AdManager : Singleton<UM_AdManager>
{
    public const string RewardedPlacement = "rewardedVideo";

    public static readonly SA_CallLog Calls = new SA_CallLog("UM_AdManager");

    /// <summary>Banner id → whether it is on screen.</summary>
    public readonly Dictionary<int, bool> Banners = new Dictionary<int, bool>();
    private int _lastBannerId;
    private bool _interstitialLoading;
    private bool _videoLoading;

    public bool IsInterstitialReady { get; private set; }
    public bool IsRewardedVideoReady { get; private set; }
    /// <summary>True while an ad covers the screen.</summary>
    public bool IsShowing { get; private set; }

    public void LoadInterstitialAd()
    {
        if (IsInterstitialReady || _interstitialLoading)
            return;
        Calls.Record("LoadInterstitialAd");
        _interstitialLoading = true;
        StartCoroutine(AfterFrame(() => { _interstitialLoading = false; IsInterstitialReady = true; }));
    }

    /// <summary>Shows the loaded interstitial; onClosed runs when it closes (false if none was loaded).</summary>
    public void ShowInterstitialAd(Action<bool> onClosed)
    {
        if (!IsInterstitialReady || IsShowing)
        {
            Calls.Record("ShowInterstitialAd not ready");
            onClosed?.Invoke(false);
            return;
        }
        Calls.Record("ShowInterstitialAd");
        IsInterstitialReady = false;
        IsShowing = true;
        StartCoroutine(AfterFrame(() => { IsShowing = false; onClosed?.Invoke(true); }));
    }

    public void LoadRewardedVideo()
    {
        if (IsRewardedVideoReady || _videoLoading)
            return;
        Calls.Record("LoadRewardedVideo");
        _videoLoading = true;
        StartCoroutine(AfterFrame(() => { _videoLoading = false; IsRewardedVideoReady = true; }));
    }

    /// <summary>Plays the loaded video; onFinished(placement, watched) runs when it closes.</summary>
    public void ShowRewardedVideo(Action<string, bool> onFinished)
    {
        if (!IsRewardedVideoReady || IsShowing)
        {
            Calls.Record("ShowRewardedVideo not ready");
            onFinished?.Invoke(RewardedPlacement, false);
            return;
        }
        Calls.Record("ShowRewardedVideo");
        IsRewardedVideoReady = false;
        IsShowing = true;
        StartCoroutine(AfterFrame(() =>
        {
            IsShowing = false;
            Calls.Record("RewardedVideo watched");
            onFinished?.Invoke(RewardedPlacement, true);
        }));
    }

    public int CreateAdBanner(TextAnchor anchor)
    {
        int id = ++_lastBannerId;
        Banners[id] = true;
        Calls.Record("CreateAdBanner " + id + " " + anchor);
        return id;
    }

    public void ShowBanner(int id) => SetBanner(id, true, "ShowBanner");
    public void HideBanner(int id) => SetBanner(id, false, "HideBanner");

    public void DestroyBanner(int id)
    {
        Calls.Record("DestroyBanner " + id + (Banners.Remove(id) ? "" : " (none)"));
    }

    private void SetBanner(int id, bool visible, string call)
    {
        bool known = Banners.ContainsKey(id);
        if (known)
            Banners[id] = visible;
        Calls.Record(call + " " + id + (known ? "" : " (none)"));
    }

    private static IEnumerator AfterFrame(Action action)
    {
        yield return null;
        action();
    }
}
