/*
 * One row of the items shop: it shows an item's name, preview, store price and three stat bars,
 * and switches between buy and select buttons by ownership. Buy presses are forwarded through
 * static events with the item id and the row itself, and Select writes the id to
 * InventoryManager.CurrentSelectedItem. While enabled, each row listens for selection changes and
 * marks itself SELECTED only when the changed id matches its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemElement : MonoBehaviour
{
    public Text itemNameLabel;
    public Image itemPreviewImage;
    public Text buyButtonPriceLabel;
    public Text selectButtonText;

    public Slider damageProgressBar;
    public Slider speedProgressBar;
    public Slider criticalProgressBar;

    public Button buySoftButton;
    public Button buyButton;
    public Button itemSelectButton;

    /// <summary>
    /// Set in Initialize; every button handler and the selection check compare against it.
    /// </summary>
    string itemId;

    public delegate void OnItemBuyButtonClicked(string itemId, ItemElement element);
    /// <summary>
    /// Static, so one subscriber hears presses from every row; the element argument tells it which
    /// row to update.
    /// </summary>
    public static event OnItemBuyButtonClicked OnItemSoftBuyButtonClickedEvent;
    public static event OnItemBuyButtonClicked OnItemBuyButtonClickedEvent;

    void Awake ()
    {
        buySoftButton.onClick.AddListener(OnSoftButtonClicked);
        buyButton.onClick.AddListener(OnButtonClicked);
        itemSelectButton.onClick.AddListener(OnSelectClicked);
    }

    void OnEnable()
    {
        // Subscribed only while enabled and removed in OnDisable, so rows destroyed by their
        // container stay off the static event.
        InventoryManager.OnCurrentSelectedItemChangedEvent += InventoryManager_OnCurrentSelectedItemChangedEvent;
    }

    void OnDisable()
    {
        InventoryManager.OnCurrentSelectedItemChangedEvent -= InventoryManager_OnCurrentSelectedItemChangedEvent;
    }

    public void Initialize(InventoryItem item)
    {
        itemId = item.ItemId;
        itemNameLabel.text = item.ItemName;       
        itemPreviewImage.sprite = item.ItemPreview;
        // The price text is the store's localized string for the product whose id equals the item
        // id.
        buyButtonPriceLabel.text = InAppPurchaseManager.GetProduct(itemId).metadata.localizedPriceString;

        // Each bar takes its range and fill from the item's named parameter, so a value equal to
        // the maximum fills the bar.
        damageProgressBar.maxValue = item.GetMaxValueForParameter("damage");
        damageProgressBar.value = item.GetValueForParameter("damage");

        speedProgressBar.maxValue = item.GetMaxValueForParameter("speed");
        speedProgressBar.value = item.GetValueForParameter("speed");

        criticalProgressBar.maxValue = item.GetMaxValueForParameter("critical_factor");
        criticalProgressBar.value = item.GetValueForParameter("critical_factor");

        UpdateElementUI(item);       
    }

    public void UpdateElementUI(InventoryItem itemObject)
    {
        // An owned item, or the currently selected one, gets only the Select button; other items
        // keep their buttons as they are.
        if (InventoryManager.instance.IsItemOwned(itemId) || itemId == InventoryManager.instance.CurrentSelectedItem)
        {
            buyButton.gameObject.SetActive(false);
            buySoftButton.gameObject.SetActive(false);
            itemSelectButton.gameObject.SetActive(true);

            if (InventoryManager.instance.CurrentSelectedItem == itemId)
            {
                itemSelectButton.interactable = false;
                selectButtonText.text = "SELECTED";
            }
            else
            {
                itemSelectButton.interactable = true;
                selectButtonText.text = "SELECT";
            }
        }
    }

    void OnSoftButtonClicked()
    {
        if (OnItemSoftBuyButtonClickedEvent != null)
        {
            OnItemSoftBuyButtonClickedEvent(itemId, this);
        }
    }

    void OnButtonClicked()
    {
        if (OnItemBuyButtonClickedEvent != null)
        {
            OnItemBuyButtonClickedEvent(itemId, this);
        }
    }

    void OnSelectClicked()
    {
        InventoryManager.instance.CurrentSelectedItem = itemId;
    }

    void InventoryManager_OnCurrentSelectedItemChangedEvent(string changedItemId)
    {
        if (changedItemId == itemId)
        {
            itemSelectButton.interactable = false;
            selectButtonText.text = "SELECTED";
        }
        else
        {
            itemSelectButton.interactable = true;
            selectButtonText.text = "SELECT";
        }
    }
}
