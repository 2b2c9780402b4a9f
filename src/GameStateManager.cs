/*
 * Holds the current GameState, starting at Menu, and broadcasts each change to listeners with both
 * the new and the previous state.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class GameStateManager : Singleton<GameStateManager>
{
    public delegate void GameStateDelegate(GameState newState, GameState previousState);
    public event GameStateDelegate OnGameStateChanged;

    private GameState currentState;

	private void Awake ()
    {
        currentState = GameState.Menu;
    }
	
    public GameState GetCurrentGameState()
    {
        return currentState;
    }

    public void SetGameState(GameState newGameState)
    {
        // Setting the same state is ignored, so listeners never get an event where newState equals
        // previousState.
        if (newGameState == currentState)
            return;

        GameState previousGameState = currentState;
        // Updated before the event, so handlers that call GetCurrentGameState already see the new
        // state.
        currentState = newGameState;

        if(OnGameStateChanged != null)
        {
            OnGameStateChanged(newGameState, previousGameState);
        }
    }
}
