/*
 * Persists the player's currency in PlayerPrefs and reports each change through
 * OnCurrencyAmountChanged. The stored integer is offset by CURRENCY_MAGIC_NUMBER: reads add 9 and
 * writes subtract 9, so the saved number differs from the amount.
 */
using UnityEngine;


public class EconomyManager : Singleton<EconomyManager>
{
    public delegate void CurrencyAmountCallback(CurrencyAmount currentAmount, int diff);
    public event CurrencyAmountCallback OnCurrencyAmountChanged;

    [HideInInspector]
    public int[] continueCost;

    private const string PP_CURRENCY_AMOUNT = "currencyAmount";
    private const int CURRENCY_MAGIC_NUMBER = 9;

    private void Awake()
    {
        // Public but hidden in the Inspector and overwritten in Awake, so these four values can
        // only be changed here.
        continueCost = new int[]{1, 3, 5, 10};
    }

    private CurrencyAmount currentCurrencyAmount
    {
        get
        {
            // A missing key returns -9, and -9 + 9 gives 0, so a new player starts with no
            // currency; a stored 41 reads as 50.
            CurrencyAmount amount = new CurrencyAmount(PlayerPrefs.GetInt(PP_CURRENCY_AMOUNT, -CURRENCY_MAGIC_NUMBER) + CURRENCY_MAGIC_NUMBER);
            return amount;
        }
        set
        {
            PlayerPrefs.SetInt(PP_CURRENCY_AMOUNT, value.amount -  CURRENCY_MAGIC_NUMBER);
        }
    }

    public CurrencyAmount GetCurrentCurrencyAmount()
    {
        return currentCurrencyAmount;
    }
    
    public void AddCurrencyAmount(int amount)
    {
        CurrencyAmount cA = currentCurrencyAmount;
        // diff is the absolute change, so listeners get the size but not the sign; spending 3
        // gives diff 3, with the new total in cA.
        int diff = Mathf.Abs(amount);

        // No lower bound is applied, so a negative amount larger than the balance stores a
        // negative total.
        cA.amount += amount;
        currentCurrencyAmount = cA;

        if(OnCurrencyAmountChanged != null)
            OnCurrencyAmountChanged(cA, diff);
    }
}
