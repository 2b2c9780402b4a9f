/*
 * Wraps a native billing plugin for one product, ad removal, and turns its store ids and
 * transaction states into the Products and PurchaseResults enums. Awake registers the plugin
 * callbacks and Start requests the product list. Once that list arrives, purchases are restored,
 * and each restored transaction is raised through OnProductRestored. Verified purchases go out
 * through OnProductPurchaseFinished. PurchaseProduct does nothing until the product list has
 * loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using VoxelBusters.NativePlugins;

public class Billing : Singleton<Billing>
{
    public enum Products { None, RemoveAds }

    public enum PurchaseResults { Unkown, Failed, Restore, Purchased}

    /// <summary>
    /// Store id mapped to Products.RemoveAds in productIDs; it has to match the id configured in
    /// the store.
    /// </summary>
    private const string PRODUCT_REMOVEADS = "com.valmetix.evilcar.removeads";

    /// <summary>
    /// Stays null until a product request succeeds, which is what IsInitialized tests.
    /// </summary>
    private VoxelBusters.NativePlugins.BillingProduct[] billingProducts;

    private Dictionary<string, Products> productIDs;

    public delegate void PurchaseFinishedCallback(Products product, PurchaseResults result);
    public event PurchaseFinishedCallback OnProductPurchaseFinished;
    
    public delegate void PurchaseRestoreCallback(Products product);
    public event PurchaseRestoreCallback OnProductRestored;

    private void Awake()
    {
        // Callbacks are registered in Awake so they are in place before Start sends the product
        // request.
        InitializeBillingPlugin();
    }

    private void Start()
    {
        NPBinding.Billing.RequestForBillingProducts();
    }

    private void InitializeBillingPlugin()
    {
        productIDs = new Dictionary<string, Products>();
        productIDs.Add(PRODUCT_REMOVEADS, Products.RemoveAds);
      
        VoxelBusters.NativePlugins.Billing.DidFinishRequestForBillingProductsEvent += OnProductRequestFinished;
        VoxelBusters.NativePlugins.Billing.DidFinishProductPurchaseEvent += OnProductBillingPurchaseFinished;
        VoxelBusters.NativePlugins.Billing.DidFinishRestoringPurchasesEvent += OnProductBillingPurchaseRestored;
    }

    private void OnProductRequestFinished(BillingProduct[] products, string error)
    {
        if(error == null)
        {
            //Products are loaded successflly
            billingProducts = products;
            // Restoring right after each successful load lets an earlier ad-removal purchase reach
            // Ads on every launch.
            RestorePurchases();
        }
        else
        {
            Debug.LogError("[Billing] Error requesting billing products. Error: " + error);
        }
    }

    private void OnProductBillingPurchaseFinished(BillingTransaction transaction)
    {
        // Only SUCCESS is forwarded; FAILED and every other verification state are only logged.
        if(transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS)
        {
            Debug.Log("[Billing] Success purchasing billing product. Product: " + transaction.ProductIdentifier);

            // Unknown ids map to Products.None and unlisted states to Unkown, so listeners must
            // check both values.
            if (OnProductPurchaseFinished != null)
                OnProductPurchaseFinished(GetProductByID(transaction.ProductIdentifier), GetPurchaseResult(transaction.TransactionState));

        }
        else if(transaction.VerificationState == eBillingTransactionVerificationState.FAILED)
        {
            Debug.LogError("[Billing] Error purchasing billing product. Product: " + transaction.ProductIdentifier + " . Error: " + transaction.Error);
        }
        else
        {
            Debug.LogError("[Billing] Error purchasing billing product. Product: " + transaction.ProductIdentifier + " . Error: " + "Unavailable action");
        }
    }

    private void OnProductBillingPurchaseRestored(BillingTransaction[] transactions, string error)
    {
        // A null error together with a null array is treated as a failure and logged with a null
        // error text.
        if(error == null && transactions != null)
        {
            //Restore
            if(OnProductRestored != null)
            {
                for (int i = 0; i < transactions.Length; i++)
                {
                    // Each restored transaction is raised separately; ids missing from productIDs
                    // come through as Products.None.
                    Products p = GetProductByID(transactions[i].ProductIdentifier);
                    if (OnProductRestored != null)
                        OnProductRestored(p);
                }
            }
        }
        else
        {
            Debug.LogError("[Billing] Error requesting billing products. Error: " + error);
        }
    }

    private PurchaseResults GetPurchaseResult(eBillingTransactionState state)
    {
        switch(state)
        {
            case eBillingTransactionState.PURCHASED:
                return PurchaseResults.Purchased;
            case eBillingTransactionState.FAILED:
                return PurchaseResults.Failed;
            case eBillingTransactionState.RESTORED:
                return PurchaseResults.Restore;
            default:
                return PurchaseResults.Unkown;
        }
    }

    /// <summary>
    /// ContainsKey guards the indexer, which would throw KeyNotFoundException for an unknown id.
    /// </summary>
    private Products GetProductByID(string productID)
    {
        if(productIDs.ContainsKey(productID))
        {
            return productIDs[productID];
        }
        return Products.None;
    }

    /// <summary>
    /// Reverse lookup by linear scan; returns "Unknow" when no key maps to the product, as with
    /// Products.None.
    /// </summary>
    private string GetIDByProduct(Products product)
    {
        foreach(string productKey in productIDs.Keys)
        {
            if (productIDs[productKey] == product)
                return productKey;
        }
        return "Unknow";
    }

    public bool IsInitialized()
    {
        return billingProducts != null;
    }

    public void PurchaseProduct(Products p)
    {
        // Before the product list loads, or when the store returns no product for the id, the call
        // does nothing and reports nothing.
        if (IsInitialized())
        {
            string id = GetIDByProduct(p);
            BillingProduct product = NPBinding.Billing.GetStoreProduct(id);

            if (product != null)
            {
                // An already owned product is reported through OnProductRestored instead of being
                // bought again, so Ads treats both paths alike.
                if (NPBinding.Billing.IsProductPurchased(product))
                {
                    if (OnProductRestored != null)
                        OnProductRestored(p);
                }
                else
                {
                    Debug.Log(string.Format("[Billing] Purchasing product asychronously: '{0}'", product.ProductIdentifier));
                    // The result arrives later, in OnProductBillingPurchaseFinished.
                    NPBinding.Billing.BuyProduct(product);
                }
            }
        }
    }

    private void RestorePurchases()
    {
        NPBinding.Billing.RestorePurchases();
        Debug.Log("[Billing] Requesting to restore pruchases.");
    }
}
