/*
 * Pause button handler that switches the game state to Pause.
 */
using UnityEngine;

public class UIGame : MonoBehaviour {

	public void ShowPause() {
		GameStateManager.instance.SetGameState (GameState.Pause);
	}
}
