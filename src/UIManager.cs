/*
 * Shows one UI window at a time in response to game state changes. Each change first hides the
 * menu, game, pause and continue windows, then enables the one for the new state. At startup it
 * hides them all, waits one second, then opens the menu and fades the screen out.
 */
using UnityEngine;
using System.Collections;

public class UIManager : GameStateListener {

	private UIMainMenu mainMenu;

	private UIGame game;

	private UIPause pause;

    private UIContinue continueWindow;

    void Awake() {
		// Passing true finds the windows even when their objects start inactive.
		mainMenu = GetComponentInChildren<UIMainMenu> (true);
		game = GetComponentInChildren<UIGame> (true);
		pause = GetComponentInChildren<UIPause> (true);
        continueWindow = GetComponentInChildren<UIContinue>(true);
	}

	IEnumerator Start() {
		DisableAll ();
        
        yield return new WaitForSeconds(1);
        
		mainMenu.gameObject.SetActive (true);
        UITransitionFade.instance.FadeOut();
    }
    
    protected override void OnGameStateChanged(GameState newState, GameState previousState)
    {
        DisableAll();
        // States without a case, such as Retry, leave every window hidden.
        switch (newState)
        {
            case GameState.Menu:
                mainMenu.gameObject.SetActive(true);
                UITransitionFade.instance.FadeOut();
                break;
            case GameState.Game:
                game.gameObject.SetActive(true);
                break;
            case GameState.Pause:
                pause.gameObject.SetActive(true);
                break;            
            case GameState.Dead:
                // The continue window opens one second after death rather than at once.
                StartCoroutine(OpenContinueWindow());
                break;
        }
    }

    IEnumerator OpenContinueWindow()
    {
        yield return new WaitForSeconds(1);
        continueWindow.gameObject.SetActive(true);
    }

    private void DisableAll() {
		mainMenu.gameObject.SetActive (false);
		game.gameObject.SetActive (false);
		pause.gameObject.SetActive (false);
        continueWindow.gameObject.SetActive(false);
    }
}
