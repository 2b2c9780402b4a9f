/*
 * Thin wrapper over Unity Analytics custom events: each SendEvent forwards an event name, with or
 * without a data dictionary, logs the name with the returned AnalyticsResult and hands that result
 * back. The constants are the event names callers pass in, such as the ad-not-ready events sent by
 * Ads and AdsController.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class Analytics : Singleton<Analytics>
{
    public const string EVENT_GAME_ENDED = "gameEnded";

    public const string EVENT_SCORE_TOTAL = "totalScore";
    public const string EVENT_SCORE_DISTANCE = "distance";
    public const string EVENT_SCORE_ZOMBIES = "zombies";

    public const string EVENT_CONTINUE_TIMES = "continuesUsed";

    public const string EVENT_BOOST_ACTIVE = "boost";

    public const string EVENT_SHARING_APP = "appShared";
    public const string EVENT_SHARING_SCORE = "scoreShared";

    public const string EVENT_GAMESERVICES_ENABLED = "gameServicesEnabled";

    public const string EVENT_RATE_US = "rateUs";

    public const string EVENT_MORE_GAMES = "moreGames";

    /// <summary>
    /// Dotted names group the three ad-not-ready events, one per provider and placement.
    /// </summary>
    public const string EVENT_ADS_UNITYADS_REWARDED_NOT_READY = "adsNoReady.UnityAdsRewarded";
    public const string EVENT_ADS_UNITYADS_NOT_READY = "adsNoReady.UnityAds";
    public const string EVENT_ADS_ADMOB_NOT_READY = "adsNoReady.Admob";

    public AnalyticsResult SendEvent(string eventName, Dictionary<string,object> eventData)
    {
        // The result is returned rather than checked, so each caller decides whether a failed send
        // matters.
        AnalyticsResult result = UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventData);
        Debug.Log(" --->  Analytics -> Sending event " + eventName + " with result " + result);
        return result;
    }

    public AnalyticsResult SendEvent(string eventName)
    {
        AnalyticsResult result = UnityEngine.Analytics.Analytics.CustomEvent(eventName);
        Debug.Log(" --->  Analytics -> Sending event " + eventName + " with result " + result);
        return result;
    }
}
