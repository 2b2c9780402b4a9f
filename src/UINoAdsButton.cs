/*
 * Hides the remove-ads button when ads are already off, or when a RemoveAds purchase or restore
 * succeeds. It listens to Billing's events from Start until it is destroyed.
 */
using UnityEngine;

public class UINoAdsButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Billing.instance.OnProductPurchaseFinished += OnProductPurchase;
        Billing.instance.OnProductRestored += OnProductRestore;
	}

    void OnEnable()
    {
        // Checked on every enable, so the button stays hidden once ads are turned off elsewhere.
        if (!Ads.instance.adsEnabled)
        {
            gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        // Skips unsubscribing when Billing is already gone.
        if (Billing.instance)
        {
            Billing.instance.OnProductPurchaseFinished -= OnProductPurchase;
            Billing.instance.OnProductRestored -= OnProductRestore;
        }
    }

	private void OnProductPurchase(Billing.Products product, Billing.PurchaseResults result) {
        if (product == Billing.Products.RemoveAds)
        {
            // Any other result leaves the button visible.
            if (result == Billing.PurchaseResults.Purchased || result == Billing.PurchaseResults.Restore)
            {
                gameObject.SetActive(false);
            }
        }
    }

    private void OnProductRestore(Billing.Products product)
    {
        if (product == Billing.Products.RemoveAds)
        {
            gameObject.SetActive(false);
        }
    }

}
