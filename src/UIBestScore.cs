/*
 * Writes the best total score into this object's UILabel at Start and whenever the game state
 * becomes Menu or Retry.
 */
using UnityEngine;

public class UIBestScore : GameStateListener {

	private UILabel lbText;
	
	void Awake() {
		lbText = GetComponent<UILabel> ();
	}
	
	void Start () {
		UpdateValue (ScoreManager.instance.GetBestScore ().total);
	}
	
	private void UpdateValue(int value) {
		lbText.text = value.ToString ();
	}

    protected override void OnGameStateChanged(GameState newState, GameState previousState)
    {
        if (newState == GameState.Menu || newState == GameState.Retry)
        {
            UpdateValue(ScoreManager.instance.GetBestScore().total);
        }
    }
}
