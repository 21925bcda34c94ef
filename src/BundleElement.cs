/*
 * Displays one currency bundle's value and localized store price, and raises a static event with
 * the bundle id when its buy button is pressed. InventoryManager listens to that event and runs
 * the purchase, so this element holds no purchase logic. Both the value and the price are read
 * again every time the element is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class BundleElement : MonoBehaviour
{
    public string bundleId;
    public Text valueLable;
    private float bundleValue;
    public Button buyButton;
    public Text buyButtonText;

    #region Region delegates : Public element delegates.

    public delegate void OnBundleBuyButtonClicked(string bundleId);
    public static event OnBundleBuyButtonClicked OnBundleBuyButtonClickedEvent;

    #endregion

    private void Awake()
    {
        buyButton.onClick.AddListener(OnBuyButtonClicked);
    }


    private void OnEnable()
    {
		// GetBundle and GetProduct both look up bundleId, so the id must exist in the manager's
		// bundles and in the store catalog.
		var bundle = InventoryManager.instance.GetBundle(bundleId);
        valueLable.text = bundle.BundleValue.ToString();
        bundleValue = bundle.BundleValue;

        buyButtonText.text = InAppPurchaseManager.GetProduct(bundleId).metadata.localizedPriceString;
    }

    #region Region : Element listeners.

    private void OnBuyButtonClicked()
    {
        // Only the id is sent; listeners resolve everything else from it.
        OnBundleBuyButtonClickedEvent?.Invoke(bundleId);
    }

    #endregion
}
