/*
 * Header bar that keeps a currency label in step with InventoryManager and opens the shared shop
 * window on a chosen tab. The label is filled once in Start and then rewritten from
 * OnCurrencyCountUpdatedEvent while the bar is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeaderBarController : MonoBehaviour
{
    public Text currencyConter, levelCounter;
    public Slider experienceBar;
    public Button addCurrencyButton, openShopButton;
    public UpgradeShopWindow shopWindow;

    void Start()
    {
        addCurrencyButton.onClick.AddListener(OpenCurrencyShop);
        openShopButton.onClick.AddListener(OpenUpgradeShop);

        currencyConter.text = InventoryManager.instance.Currency.ToString();
    }

    void OnEnable ()
    {
        InventoryManager.OnCurrencyCountUpdatedEvent += InventoryManager_OnCurrencyCountUpdatedEvent;
    }


    void OnDisable()
    {
        InventoryManager.OnCurrencyCountUpdatedEvent -= InventoryManager_OnCurrencyCountUpdatedEvent;
    }

    void InventoryManager_OnCurrencyCountUpdatedEvent(int newCount)
    {
        currencyConter.text = newCount.ToString();
    }

    void OpenCurrencyShop()
    {
        // The window is activated before the tab is chosen, so its OnEnable runs first and the
        // selected content is enabled inside an active hierarchy.
        shopWindow.gameObject.SetActive(true);
        shopWindow.ActivateContent(UpgradeShopWindow.ShopTab.Bundles);
    }

    void OpenUpgradeShop()
    {
        shopWindow.gameObject.SetActive(true);
        shopWindow.ActivateContent(UpgradeShopWindow.ShopTab.Upgrades);
    }
}
