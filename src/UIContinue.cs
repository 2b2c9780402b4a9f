/*
 * Continue-window button handlers: menu and retry fade the screen in before changing the game
 * state, and Continue spends currency to resume.
 */
using UnityEngine;

public class UIContinue : MonoBehaviour {

    public void GoToMenu()
    {
        // LoadMenu runs only after the fade-in tween finishes.
        UITransitionFade.instance.FadeIn(LoadMenu);
    }

    private void LoadMenu()
    {
        GameStateManager.instance.SetGameState(GameState.Menu);
    }

    public void ShareScore() {
		SharingManager.instance.ShareScreenshot();
	}

    public void Retry()
    {
        UITransitionFade.instance.FadeIn(RestartGame);
    }

    private void RestartGame()
    {
        GameStateManager.instance.SetGameState(GameState.Retry);
    }

    public void Continue()
    {
        int used = GameManager.instance.usedContinues;
        // The index is clamped to the last entry, so with costs {10,20,40} and 5 continues used
        // the cost is 40; the array needs at least one entry.
        int cost = EconomyManager.instance.continueCost[Mathf.Min(used, EconomyManager.instance.continueCost.Length - 1)];
        bool enoughCurrency = cost <= EconomyManager.instance.GetCurrentCurrencyAmount().amount;
        if (enoughCurrency)
        {
            EconomyManager.instance.AddCurrencyAmount(-cost);
            GameManager.instance.Continue();
        }
    }

}
