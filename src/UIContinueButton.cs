/*
 * Styles the continue button by whether the player can afford the next continue. It refreshes when
 * the game enters Dead, or when it is enabled while already in that state. The cost is
 * continueCost indexed by the number of continues already used, clamped to the last entry.
 */
using UnityEngine;

public class UIContinueButton : MonoBehaviour {

    [SerializeField]
    private Color enableColor;

    [SerializeField]
    private Color disableColor;

    [SerializeField]
    private Color insufficientCurrencyColor;

    [SerializeField]
    private UILabel lbContinue;

    [SerializeField]
    private UILabel lbGo;

    [SerializeField]
    private UILabel lbCurrencyAmount;

    [SerializeField]
    private UIButton btContinue;

    [SerializeField]
    private UITweener tween;

    /// <summary>
    /// The handler stays subscribed once across disable and enable until OnDestroy; the state check
    /// covers enabling after Dead was already entered.
    /// </summary>
    void OnEnable()
    {
        GameStateManager.instance.OnGameStateChanged -= OnGameStateChanged;
        GameStateManager.instance.OnGameStateChanged += OnGameStateChanged;
        if (GameStateManager.instance.GetCurrentGameState() == GameState.Dead)
        {
            UpdateUI();
        }
    }

    private void UpdateUI()
    {
        int used = GameManager.instance.usedContinues;
        // With costs {10,20,40}: 0 used gives 10, 1 gives 20, and 2 or more give 40.
        int cost = EconomyManager.instance.continueCost[Mathf.Min(used, EconomyManager.instance.continueCost.Length - 1)];
        // Counts as affordable when the cost is at most the current amount, so an exact match
        // counts.
        bool enoughCurrency = cost <= EconomyManager.instance.GetCurrentCurrencyAmount().amount;

        // The attention tween runs only when the continue is affordable.
        tween.enabled = enoughCurrency;
        
        lbContinue.color = enoughCurrency ? enableColor : disableColor;
        lbGo.color = enoughCurrency ? enableColor : disableColor;

        lbCurrencyAmount.text = cost.ToString();
        // When unaffordable, the Continue and Go labels use disableColor, while the price uses its
        // own insufficientCurrencyColor.
        lbCurrencyAmount.color = enoughCurrency ? enableColor : insufficientCurrencyColor;

        btContinue.enabled = enoughCurrency;

    }

    private void OnGameStateChanged(GameState newState, GameState previousState)
    {
        if (newState == GameState.Dead)
        {
            UpdateUI();
        }
    }

    void OnDestroy() {
        if (GameStateManager.instance)
        {
            GameStateManager.instance.OnGameStateChanged -= OnGameStateChanged;
        }
    }

}
