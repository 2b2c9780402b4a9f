/*
 * Decides when to show a full-screen ad by counting game state transitions. Returning to the menu
 * from pause always shows one, while leaving death is counted and shows an ad every adsFrequency
 * menu or retry returns or every adsContinueFrequency resumes. Showing an ad from any of these
 * paths resets both counters. ShowAds picks the provider, using the AdMob interstitial by default
 * and Unity Ads every fifth call or whenever the interstitial is not loaded.
 */
using UnityEngine;

public class AdsController : GameStateListener
{

    public int adsFrequency = 3;
    public int adsContinueFrequency = 4;

    private const int UNITYADS_FREQUENCY = 5;

    private int adsMediationCount;
    private int goToMenuCount;
    private int adsContinueCount;

    private bool adsEnabled
    {
        get { return Singleton<Ads>.instance.adsEnabled; }
    }

    public void ShowAds()
    {
        if (adsEnabled)
        {
            Debug.Log("ShowAds");
            adsMediationCount++;
            // With UNITYADS_FREQUENCY 5, calls 5, 10 and 15 go to Unity Ads first, while calls 1
            // to 4 try AdMob.
            bool showUnityAds = adsMediationCount % UNITYADS_FREQUENCY == 0;
            if (!showUnityAds)
            {
                if (Singleton<Ads>.instance.AdmobInterstitialReady())
                {
                    Singleton<Ads>.instance.ShowAdmobInterstitial();
                }
                else
                {
                    // Falls through to Unity Ads in the same call and requests a new interstitial
                    // for a later call.
                    showUnityAds = true;
                    Singleton<Ads>.instance.RequestAdmobInterstitial();
                    SendAnalyticsAdmobNotReady();
                }
            }

            if(showUnityAds)
            {
                if (Singleton<Ads>.instance.UnityAdsVideoReady())
                {
                    Singleton<Ads>.instance.ShowUnityAdVideo();
                }
                else
                {
                    // Second fallback: if Unity Ads is not ready the interstitial is shown when
                    // loaded, and the not-ready event is sent either way.
                    if (Singleton<Ads>.instance.AdmobInterstitialReady())
                    {
                        Singleton<Ads>.instance.ShowAdmobInterstitial();
                    }

                    SendAnalyticsUnityAdsNotReady();
                }
            }
        }
    }

    private void GoToMenuFromPause()
    {
        ShowAds();
        adsContinueCount = 0;
        goToMenuCount = 0;
    }

    private void GoToMenuFromContinue()
    {
        goToMenuCount++;
        // adsFrequency must not be 0, or the modulo throws DivideByZeroException; with 3, counts 1
        // and 2 skip and count 3 shows an ad and resets both counters.
        bool reset = goToMenuCount % adsFrequency == 0;
        if(reset)
        {
            ShowAds();
            goToMenuCount = 0;
            adsContinueCount = 0;
        }
    }

    private void GoToGameFromContinue()
    {
        adsContinueCount++;
        // With adsContinueFrequency 4, the fourth resume after death shows an ad, and both
        // counters start again from 0.
        bool showAds = adsContinueCount % adsContinueFrequency == 0;
        if (showAds)
        {
            ShowAds();
            adsContinueCount = 0;
            goToMenuCount = 0;
        }
    }

    private void SendAnalyticsUnityAdsNotReady()
    {
        Singleton<Analytics>.instance.SendEvent(Analytics.EVENT_ADS_UNITYADS_NOT_READY);
    }

    private void SendAnalyticsAdmobNotReady()
    {
        Singleton<Analytics>.instance.SendEvent(Analytics.EVENT_ADS_ADMOB_NOT_READY);
    }

    protected override void OnGameStateChanged(GameState newState, GameState previousState)
    {
        if(newState == GameState.Menu)
        {
            if(previousState == GameState.Pause)
            {
                GoToMenuFromPause();
            }
            else if(previousState == GameState.Dead)
            {
                GoToMenuFromContinue();
            }
        }

        // Retry shares goToMenuCount with a Dead to Menu return, so the two together count toward
        // adsFrequency.
        if(newState == GameState.Retry)
        {
            GoToMenuFromContinue();
        }

        if(newState == GameState.Game && previousState == GameState.Dead)
        {
            GoToGameFromContinue();
        }
    }

}
