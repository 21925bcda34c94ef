using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The game's purchasing wrapper over Unity IAP: registers the inspector products when the scene
/// starts, finds products by id and runs purchases with success and failure callbacks.
/// </summary>
public class InAppPurchaseManager : MonoBehaviour, IStoreListener
{
    public List<PurchasableProduct> products;

    private static IStoreController storeController;
    private static System.Action<Product> purchaseSucceeded, purchaseFailed;

    #region Region delegates : Purchase delegates.

    public delegate void OnPurchaseCompleted(Product product);
    public static event OnPurchaseCompleted OnPurchaseCompletedEvent;

    #endregion

    void Start()
    {
        if (IsInitialized())
            return;

        ConfigurationBuilder builder = new ConfigurationBuilder();
        for (int i = 0; i < products.Count; i++)
        {
            builder.AddProduct(products[i].id, products[i].productType);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    public static bool IsInitialized()
    {
        return storeController != null;
    }

    /// <summary>
    /// Null for an id that was not registered.
    /// </summary>
    public static Product GetProduct(string productId)
    {
        return storeController.products.WithID(productId);
    }

    /// <summary>
    /// onSuccess gets the product once the purchase completes; onFailure (may be null) when it fails.
    /// </summary>
    public static void Purchase(string productId, System.Action<Product> onSuccess, System.Action<Product> onFailure)
    {
        purchaseSucceeded = onSuccess;
        purchaseFailed = onFailure;
        storeController.InitiatePurchase(GetProduct(productId));
    }

    #region Region : Store listener.

    public void OnInitialized(IStoreController controller)
    {
        storeController = controller;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        purchaseSucceeded?.Invoke(e.purchasedProduct);
        OnPurchaseCompletedEvent?.Invoke(e.purchasedProduct);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase failed: " + reason);
        purchaseFailed?.Invoke(product);
    }

    #endregion
}
