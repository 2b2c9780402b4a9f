/*
 * Tracks whether the boost is active: a completed rewarded video from Ads turns it on, and
 * entering the Menu or Retry state turns it off. SetBoost raises OnBoostStateChanged only on a
 * real change, so listeners see each transition once.
 */
using UnityEngine;

public class BoostManager : Singleton<BoostManager>
{
    public delegate void BooleanCallback(bool boostEnabled);
    public event BooleanCallback OnBoostStateChanged;

    private bool boostEnabled;

    private void Awake()
    {
        boostEnabled = false;
    }

    private void Start()
    {
        // Awake already set the flag to false, so this call finds no change and raises no event.
        SetBoost(false);
    }

    private void OnEnable()
    {
        Singleton<GameStateManager>.instance.OnGameStateChanged += OnGameStateChanged;
        // Subscribes to Ads only when an instance is present; OnDisable applies the same check
        // before removing the handler.
        if (Singleton<Ads>.instance)
            Singleton<Ads>.instance.OnVideoRewardRewarded += OnVideoRewarded;
    }

    private void OnDisable()
    {
        if (Singleton<Ads>.instance)
            Singleton<Ads>.instance.OnVideoRewardRewarded -= OnVideoRewarded;
        if (Singleton<GameStateManager>.instance)
            Singleton<GameStateManager>.instance.OnGameStateChanged -= OnGameStateChanged;
    }

    public bool BoostEnabled()
    {
        return boostEnabled;
    }

    private void SetBoost(bool enabled)
    {
        // Repeated values are skipped: a second reward while already boosted raises nothing.
        if(boostEnabled != enabled)
        {
            boostEnabled = enabled;
            if (OnBoostStateChanged != null)
                OnBoostStateChanged(boostEnabled);
        }
    }

    private void OnVideoRewarded()
    {
        SetBoost(true);
    }

    private void OnGameStateChanged(GameState newState, GameState previousState)
    {
        if(newState == GameState.Menu || newState == GameState.Retry)
        {
            SetBoost(false);
        }
    }
}
