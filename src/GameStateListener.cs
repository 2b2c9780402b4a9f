/*
 * Base class for components that react to game state changes: OnEnable subscribes the subclass's
 * OnGameStateChanged to GameStateManager, and OnDestroy unsubscribes it if the manager is still
 * present.
 */
using UnityEngine;

public abstract class GameStateListener : MonoBehaviour
{
    protected abstract void OnGameStateChanged(GameState newState, GameState previousState);

    protected virtual void OnEnable()
    {
        Singleton<GameStateManager>.instance.OnGameStateChanged += OnGameStateChanged;
    }

    protected virtual void OnDestroy()
    {
        if (Singleton<GameStateManager>.instance)
            Singleton<GameStateManager>.instance.OnGameStateChanged -= OnGameStateChanged;
    }
}
