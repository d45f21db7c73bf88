// Stand-in for the Google Mobile Ads SDK and the AppLovin SDK: no ad network is reached. A load
// succeeds a frame later (or fails, when a test says so) and showing a rewarded video rewards it.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    /// <summary>Whether loads fail; only tests set it.</summary>
    public static class AdNetwork
    {
        public static bool FailLoads;
    }

    /// <summary>What both ad kinds share: a load answers a frame later.</summary>
    public class Ad
    {
        protected bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        protected void Load() => Engine.nextFrame.Add(() =>
        {
            loaded = !AdNetwork.FailLoads;
            if (loaded)
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        });

        public bool IsLoaded() => loaded;
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) => Load();

        public void Show()
        {
            Debug.Log("Interstitial ad shown");
            loaded = false;
        }
    }

    public class RewardBasedVideoAd : Ad
    {
        static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => Load();

        public void Show()
        {
            loaded = false;
            OnAdRewarded?.Invoke(this, new Reward { Type = "energy", Amount = 3 });
        }

        internal static void Reset()
        {
            instance = null;
            AdNetwork.FailLoads = false;
        }
    }
}

/// <summary>The AppLovin SDK's incentivized interstitial: a load is ready a frame later.</summary>
public static class AppLovin
{
    static bool ready;

    public static bool IsIncentInterstitialReady() => ready;

    public static void LoadRewardedInterstitial() => Engine.nextFrame.Add(() => ready = !GoogleMobileAds.Api.AdNetwork.FailLoads);

    public static void ShowRewardedInterstitial()
    {
        Debug.Log("AppLovin rewarded interstitial shown");
        ready = false;
    }

    internal static void Reset() => ready = false;
}
