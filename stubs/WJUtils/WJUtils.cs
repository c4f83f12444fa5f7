// Plain stand-in for the platform SDK (reward videos, native-ad reports, banners, mini-game navigation, channel language): each call is printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class WJUtils
{
    // The host or a test clears this to play a device whose reward video is not loaded yet.
    public static bool RewardVideoReady = true;
    static readonly HashSet<string> unlocked = new HashSet<string>();

    public static event Action<string, int> OnGetFreeRewardVideoClose;

    static void Print(string call) => Console.WriteLine("WJUtils." + call);

    public static bool IsGetFreeRewardVideoReady() => RewardVideoReady;

    public static void PlayGetFreeRewardVideo(string key)
    {
        Print("PlayGetFreeRewardVideo(" + key + ")");
        unlocked.Add(key);
        OnGetFreeRewardVideoClose?.Invoke(key, 1);
    }

    public static bool IsGetFreeUnlocked(string key)
    {
        Print("IsGetFreeUnlocked(" + key + ") = " + unlocked.Contains(key));
        return unlocked.Contains(key);
    }

    public static void HideAds() => Print("HideAds()");
    public static void ReportNativeAdShow(string id) => Print("ReportNativeAdShow(" + id + ")");
    public static void ReportNativeAdClick(string id) => Print("ReportNativeAdClick(" + id + ")");
    public static void NavigateToMiniGame(string id) => Print("NavigateToMiniGame(" + id + ")");
}

public static class WJChannelUtils
{
    public static SystemLanguage GetLanguageByChannel() => Application.systemLanguage;
}
