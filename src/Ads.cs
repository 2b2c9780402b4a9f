/*
 * Wraps two ad services: Unity Ads for plain and rewarded videos, and AdMob for a bottom banner
 * and an interstitial. Start sets all of them up only when the stored ads flag is on, so
 * bannerView and interstitialView exist only after such a Start. Billing events for the ad-removal
 * product clear that flag and hide the banner. A finished rewarded video raises
 * OnVideoRewardRewarded for listeners. The interstitial is requested again after each close, so a
 * loaded one is usually waiting for the next show.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;
using UnityEngine.Advertisements;

public class Ads : Singleton<Ads>
{
    public delegate void RewardCallback();
    /// <summary>
    /// Raised only when a rewarded Unity Ads video reports ShowResult.Finished; skipped or failed
    /// views raise nothing.
    /// </summary>
    public event RewardCallback OnVideoRewardRewarded;

    /// <summary>
    /// PlayerPrefs key for the ads flag: 1 or missing means ads are on, and 0 means they were
    /// turned off by an ad-removal purchase or restore.
    /// </summary>
    private const string PP_ADS_ENABLED = "ads";

    private const string GAMEID = "YOUR_UNITY_ADS_GAME_ID";

    private const string ID_UNITYADS_VIDEO = "video";
    private const string ID_UNITYADS_REWARDED = "rewardedVideo";
    private const string ID_ADMOB_BANNER = "YOUR_ADMOB_BANNER_UNIT_ID";
    private const string ID_ADMOB_INTERSTITIAL = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

    private BannerView bannerView;
    private InterstitialAd interstitialView;

    /// <summary>
    /// When true, both AdMob requests are built with a test device id.
    /// </summary>
    public bool TEST = true;

    public bool adsEnabled
    {
        get
        {
            // Defaults to 1, so a fresh install shows ads; any stored value other than 1 reads as
            // disabled.
            int enabled = PlayerPrefs.GetInt(PP_ADS_ENABLED, 1);
            return enabled == 1 ? true : false;
        }
    }

    private void Start()
    {
        if (adsEnabled)
        {
            // Order matters: InitializeAdmob creates bannerView and interstitialView, which the
            // two request calls then load into.
            InitializeUnityAds();
            InitializeAdmob();
            RequestBanner();
            RequestAdmobInterstitial();
        }
    }

    private void InitializeUnityAds()
    {
        Advertisement.Initialize(GAMEID);
    }

    private void InitializeAdmob()
    {
        bannerView = new BannerView(ID_ADMOB_BANNER, AdSize.SmartBanner, AdPosition.Bottom);
        interstitialView = new InterstitialAd(ID_ADMOB_INTERSTITIAL);
        // Reloading on close keeps a fresh interstitial queued for the next ShowAdmobInterstitial.
        interstitialView.OnAdClosed += OnAdmobInterstitialClosed;
    }
    

    private void OnEnable()
    {
        // Subscribes on every enable, whether or not ads are already off, so a later purchase or
        // restore still reaches this class.
        Singleton<Billing>.instance.OnProductPurchaseFinished += OnProductPurchased;
        Singleton<Billing>.instance.OnProductRestored += OnProductRestored;
    }

    private void OnDisable()
    {
        Singleton<Billing>.instance.OnProductPurchaseFinished -= OnProductPurchased;
        Singleton<Billing>.instance.OnProductRestored -= OnProductRestored;
    }

    public void ShowVideoReward()
    {
        ShowUnityAdVideoReward();
    }

    public void ShowAdmobInterstitial()
    {
        // interstitialView exists only after Start ran with ads enabled; AdsController checks
        // adsEnabled and AdmobInterstitialReady before calling this.
        interstitialView.Show();
    }

    //Unity Ads
    public void ShowUnityAdVideo()
    {
        Advertisement.Show(ID_UNITYADS_VIDEO);
    }

    private void ShowUnityAdVideoReward()
    {
        // When the rewarded placement is not ready, nothing is shown and only an analytics event
        // is sent, so no reward can be raised.
        if (Advertisement.IsReady(ID_UNITYADS_REWARDED))
        {
            ShowOptions options = new ShowOptions();
            // The result arrives later in OnUnityAdsRewardFinished, which decides whether to grant
            // the reward.
            options.resultCallback = OnUnityAdsRewardFinished;
            Advertisement.Show(ID_UNITYADS_REWARDED, options);
        }
        else
        {
            SendAnalyticsUnityAdsRewardedNotReady();
        }
    }

    public bool AdmobInterstitialReady()
    {
        return interstitialView.IsLoaded();
    }

    public bool UnityAdsVideoReady()
    {
        return Advertisement.IsReady(ID_UNITYADS_VIDEO);
    }

    public bool UnityAdsVideoRewardReady()
    {
        return Advertisement.IsReady(ID_UNITYADS_REWARDED);
    }

    //Admob
    private void RequestBanner()
    {
        AdRequest request;
        if (TEST)
        {
            request = new AdRequest.Builder()
                .AddTestDevice("YOUR_TEST_DEVICE_ID")
                .Build();
        }
        else
        {
            request = new AdRequest.Builder().Build();
        }
        bannerView.LoadAd(request);
    }

    private void ShowBanner()
    {
        bannerView.Show();
    }

    public void RequestAdmobInterstitial()
    {
        AdRequest request;
        if (TEST)
        {
            request = new AdRequest.Builder()
                .AddTestDevice("YOUR_TEST_DEVICE_ID")
                .Build();
        }
        else
        {
            request = new AdRequest.Builder().Build();
        }

        interstitialView.LoadAd(request);
    }

    private void SetAdsState(bool enabled)
    {
        int value = (enabled == true) ? 1 : 0;
        PlayerPrefs.SetInt(PP_ADS_ENABLED, value);
    }

    //Listeners
    private void OnAdmobInterstitialClosed(object sender, EventArgs args)
    {
        RequestAdmobInterstitial();
    }

    private void OnUnityAdsRewardFinished(ShowResult results)
    {
        if (results == ShowResult.Finished)
        {
            Debug.Log("Rewarded");
            if (OnVideoRewardRewarded != null)
                OnVideoRewardRewarded();
        }
    }

    private void OnProductPurchased(Billing.Products product, Billing.PurchaseResults results)
    {
        if (product == Billing.Products.RemoveAds)
        {
            // Both a new purchase and a restored one turn ads off; Failed and Unkown results leave
            // them on.
            if (results == Billing.PurchaseResults.Purchased || results == Billing.PurchaseResults.Restore)
            {
                SetAdsState(false);
                // The banner is hidden at once; the flag written above keeps Start from setting up
                // any ads on later launches.
                bannerView.Hide();
            }
        }
    }

    private void OnProductRestored(Billing.Products product)
    {
        if (product == Billing.Products.RemoveAds)
        {
            // Same effect as a completed purchase, reached through Billing's restore flow or when
            // PurchaseProduct finds the product already owned.
            SetAdsState(false);
            bannerView.Hide();
        }
    }

    private void SendAnalyticsUnityAdsRewardedNotReady()
    {
        Singleton<Analytics>.instance.SendEvent(Analytics.EVENT_ADS_UNITYADS_REWARDED_NOT_READY);
    }
}
