/*
 * Shows the selected inventory item's preview sprite on a button and opens the shop window on the
 * Items tab when clicked. The sprite is set once in Awake, then kept current by a static
 * InventoryManager event that is subscribed only while the button is enabled. Awake reads
 * InventoryManager.instance, so the manager must already exist at that point.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActiveWeaponButton : MonoBehaviour
{
    public Image imagePreview;
    public UpgradeShopWindow shopWindow;

    private Button inventoryButton;

    private void Awake()
    {
        inventoryButton = GetComponent<Button>();
        inventoryButton.onClick.AddListener(OnInventoryButtonClicked);

        // Uses the stored or default selected item, so the preview is correct before any change
        // event fires.
        imagePreview.sprite = InventoryManager.instance.GetItemInfo(InventoryManager.instance.CurrentSelectedItem).ItemPreview;
    }

    private void OnEnable()
    {
        // The event is static, so pairing this with the unsubscribe in OnDisable keeps destroyed
        // or hidden buttons out of the invocation list.
        InventoryManager.OnCurrentSelectedItemChangedEvent += InventoryManager_OnCurrentSelectedItemChangedEvent;
    }

    private void OnDisable()
    {
        InventoryManager.OnCurrentSelectedItemChangedEvent -= InventoryManager_OnCurrentSelectedItemChangedEvent;
    }

    #region REGION : Events listeners
    private void OnInventoryButtonClicked()
    {
        // The window is activated before ActivateContent so the tab switch runs on an active
        // object.
        shopWindow.gameObject.SetActive(true);
        shopWindow.ActivateContent(UpgradeShopWindow.ShopTab.Items);
    }

    private void InventoryManager_OnCurrentSelectedItemChangedEvent(string itemId)
    {
        imagePreview.sprite = InventoryManager.instance.GetItemInfo(itemId).ItemPreview;
    }
    #endregion
}
