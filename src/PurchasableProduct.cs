using UnityEngine.Purchasing;

/// <summary>
/// A store product entry of the inspector; Product is the store's product for its id.
/// </summary>
[System.Serializable]
public class PurchasableProduct
{
    public string id;
    public ProductType productType;

    public Product Product
    {
        get { return InAppPurchaseManager.GetProduct(id); }
    }
}
