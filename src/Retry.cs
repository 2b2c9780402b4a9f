/*
 * On entering the Retry state, fades the UI transition out and at once asks GameManager to start a
 * new game.
 */
using UnityEngine;

public class Retry : GameStateListener {
	protected override void OnGameStateChanged (GameState newState, GameState previousState) {
		if(newState == GameState.Retry) {
			Singleton<UITransitionFade>.instance.FadeOut(null, false);
			StartGame();
		}
	}

	private void StartGame () {
		Singleton<GameManager>.instance.StartNewGame();
	}
}
