using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobManager : MonoBehaviour {
    static AdmobManager instance;
    public static AdmobManager Instance
    {
        get
        {
            return instance;
        }
    }


    InterstitialAd interstitial;
    RewardBasedVideoAd rewardBasedVideo;
    EnergyManager EnergyMngr;
    bool ShowRewardVideoOnLoad;

    public GameObject VideoAdAlertPopup;

    void Awake()
    {
        instance = this;
        EnergyMngr = gameObject.GetComponent<EnergyManager>();

        // The rewarded video is one shared instance, so its handlers are added once, not on every
        // interstitial request.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;

        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleOnRewardedAdFailedToLoad;
    }

    // Use this for initialization
    void Start () {
        RequestInterstitial();
        RequestRewardBasedVideo();

        Invoke("RequestInterstitial", 30);
        Invoke("RequestRewardBasedVideo", 10);
    }

    public void RequestInterstitial()
    {
#if UNITY_ANDROID
        string adUnitId = "ca-app-pub-0000000000000000/0000000000";
#elif UNITY_IPHONE
        string adUnitId = "INSERT_IOS_INTERSTITIAL_AD_UNIT_ID_HERE";
#else
        string adUnitId = "unexpected_platform";
#endif

        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(adUnitId);

        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        CancelInvoke("RequestInterstitial");
        Invoke("RequestInterstitial",5f);
    }

    public void HandleOnRewardedAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        if(ShowRewardVideoOnLoad)
        {
            Instantiate(VideoAdAlertPopup);
            ShowRewardVideoOnLoad = false;
        }
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        Debug.Log("User rewarded with: " + amount.ToString() + " " + type);
        EnergyMngr.Energy += 3;

        CancelInvoke("RequestRewardBasedVideo");
        Invoke("RequestRewardBasedVideo", 3f);
    }

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        if(ShowRewardVideoOnLoad)
        {
            ShowRewardedVideo();
        }
    }

    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();

            CancelInvoke("RequestInterstitial");
            Invoke("RequestInterstitial", 5);
        }
        else
        {
            CancelInvoke("RequestInterstitial");
            RequestInterstitial();
        }
    }

    private void RequestRewardBasedVideo()
    {
        string adUnitId = "ca-app-pub-0000000000000000/1111111111";

        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, adUnitId);
    }

    public void ShowRewardedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
            ShowRewardVideoOnLoad = false;
            RequestRewardBasedVideo();
        }
        else
        {
            if (ShowRewardVideoOnLoad)
                return;
            CancelInvoke("RequestRewardBasedVideo");
            RequestRewardBasedVideo();
            ShowRewardVideoOnLoad = true;
        }
    }

}
