/*
 * Shows live distance and zombie counts during play by polling ScoreManager every frame from a
 * coroutine. The coroutine ends once running is cleared.
 */
using UnityEngine;
using System.Collections;

public class UIGameScore : MonoBehaviour {

	[SerializeField]
	private bool running;

	[SerializeField]
	private UILabel lbDistance;

	[SerializeField]
	private UILabel lbZombies;

	[SerializeField]
	private float refreshRate = 0.1f;

	void OnEnable() {
		GameStateManager.instance.OnGameStateChanged += OnGameStateChanged;
		// Covers being enabled while a game is already in progress, when no Game transition will
		// arrive.
		if (GameStateManager.instance.GetCurrentGameState () == GameState.Game) {
			StartListeningScore();
		}
	}

	void OnDisable() {
		if (GameStateManager.instance) {
			GameStateManager.instance.OnGameStateChanged -= OnGameStateChanged;
		}
	}

	private void StartListeningScore() {
        lbDistance.text = "0";
        lbZombies.text = "0";
        running = true;
        StartCoroutine("CheckDistance");
    }

	private void StopListeningScore() {
		// The coroutine sees this at its next loop check and exits, leaving the last values on
		// screen.
		running = false;
	}

	private IEnumerator CheckDistance() {
		while (running) {
            Score score = ScoreManager.instance.GetCurrentScore();
            lbDistance.text = score.distance.ToString();
		    lbZombies.text = score.zombies.ToString();
            yield return null;
		}
	}

	private void OnGameStateChanged(GameState newState, GameState previousState) {
		if (newState == GameState.Game) {
			StartListeningScore();
		} else if (newState == GameState.Menu || newState == GameState.Retry) {
			StopListeningScore();
		}
	}
}
