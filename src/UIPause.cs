/*
 * Pause-window handlers: Resume returns to the Game state, and GoToMenu fades in on unscaled time
 * before switching to Menu.
 */
using UnityEngine;

public class UIPause : MonoBehaviour {

    public void GoToMenu() {
        UITransitionFade.instance.FadeIn(LoadMenu, true);
    }

    private void LoadMenu()
    {
        GameStateManager.instance.SetGameState(GameState.Menu);
    }

    public void Resume(){
		GameStateManager.instance.SetGameState (GameState.Game);
	}
}
