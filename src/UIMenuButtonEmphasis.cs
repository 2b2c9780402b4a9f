/*
 * Plays an emphasis tween one second after enabling when the player cannot afford the next
 * continue, and stops and rewinds it on disable.
 */
using UnityEngine;
using System.Collections;

public class UIMenuButtonEmphasis : MonoBehaviour {

    [SerializeField]
    private UITweener tween;

    void Start()
    {
        // Start runs after the first OnEnable but before the one-second wait ends, so the tween
        // stays off until WaitAndCheck decides.
        tween.enabled = false;
    }

    void OnEnable()
    {
        StartCoroutine(WaitAndCheck());
    }

    IEnumerator WaitAndCheck()
    {
        yield return new WaitForSeconds(1);
        if (EmphasisIsNeeded())
        {
            tween.enabled = true;
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }

    private bool EmphasisIsNeeded()
    {
        int used = GameManager.instance.usedContinues;
        int cost = EconomyManager.instance.continueCost[Mathf.Min(used, EconomyManager.instance.continueCost.Length - 1)];
        bool enoughCurrency = cost <= EconomyManager.instance.GetCurrentCurrencyAmount().amount;

        return !enoughCurrency;
    }

    void OnDisable()
    {
        tween.enabled = false;
        tween.ResetToBeginning();
    }

}
