/*
 * Shows the current currency amount on this object's UILabel, set at Start and then updated from
 * EconomyManager's change event.
 */
using UnityEngine;

public class UICurrency : MonoBehaviour {

    private UILabel lbText;

    void Awake() {
        lbText = GetComponent<UILabel>();
    }

    void Start() {
        EconomyManager.instance.OnCurrencyAmountChanged += OnCurrencyAmountChanged;
        UpdateValue(EconomyManager.instance.GetCurrentCurrencyAmount().amount);
    }

    private void UpdateValue(int value) {
        lbText.text = value.ToString();
    }

    private void OnCurrencyAmountChanged(CurrencyAmount current, int diff)
    {
        // Shows the new total; diff is not used.
        UpdateValue(current.amount);
    }
        
}
