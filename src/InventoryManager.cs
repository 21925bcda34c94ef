/*
 * Persistent singleton that owns the upgrade, item and bundle catalog, the list of owned items,
 * the currency balance and the selected item. Init must run as a coroutine after Awake: it indexes
 * the inspector lists by id, overlays a downloaded or cached JSON configuration onto them, loads
 * saved upgrade levels and owned items from PlayerPrefs, and re-adds store items that have
 * receipts. Shop elements raise static events that this class handles by checking currency or
 * calling InAppPurchaseManager, then updating levels, inventory and currency and refreshing the
 * element.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Purchasing;

public class InventoryManager : MonoBehaviour
{
    // Singleton instance.
    public static InventoryManager instance;

    #region  Region : Public configuration info.

    /// <summary>
    /// Inspector-assigned catalog; each entry is indexed by its id in Initialize and later
    /// overwritten by the JSON configuration.
    /// </summary>
    public List<PlayerUpgrade> upgradesInfo;
    public List<InventoryItem> itemsInfo;
    public List<Bundle> bundles;

    #endregion

    #region Region : Private Info tracker.

    /// <summary>
    /// Lookup tables filled in Initialize; LoadInfo and the event handlers only touch ids present
    /// here.
    /// </summary>
    private Dictionary<string, PlayerUpgrade> upgradesDictionary;
    private Dictionary<string, InventoryItem> itemsDictionary;
    private Dictionary<string, Bundle> bundlesDictionary;

    /// <summary>
    /// Ids of owned items; replaced wholesale by LoadInventoryItemsData and serialized by
    /// SaveItemsData.
    /// </summary>
    private List<string> inventoryItems;
    #endregion

    #region Region delegates : Inventory delegates.

    public delegate void OnCurrencyCountUpdated(int newCount);
    public static event OnCurrencyCountUpdated OnCurrencyCountUpdatedEvent;

    public delegate void OnCurrentSelectedItemChanged(string itemId);
    public static event OnCurrentSelectedItemChanged OnCurrentSelectedItemChangedEvent;

    /// <summary>
    /// Carries the floored shortfall between a price and the current balance.
    /// </summary>
    public delegate void OnCurrencyNotEnought(int neededCurrency);
    public static event OnCurrencyNotEnought OnCurrencyNotEnoughtEvent;
    
    #endregion "Inventory delegates"
    
    #region Region : Public properties.

    public string CurrentSelectedItem
    {
        // Falls back to the first item flagged owned by default, else the first item in itemsInfo,
        // which must therefore not be empty; a stored selection takes precedence over both.
        get
        {
            string defaultItemId = string.Empty;
            for(int i = 0; i < itemsInfo.Count; i++)
            {
                if(itemsInfo[i].IsItemOwnedByDefault)
                {
                    defaultItemId = itemsInfo[i].ItemId;
                    break;
                }
            }

            if(string.IsNullOrEmpty(defaultItemId))
            {
                defaultItemId = itemsInfo[0].ItemId;
            }

            return PlayerPrefs.GetString("current-item", defaultItemId);
        }
        set
        {
            // Null or empty ids are ignored without raising the change event.
            if (!string.IsNullOrEmpty(value))
            {
                PlayerPrefs.SetString("current-item", value);
                OnCurrentSelectedItemChangedEvent?.Invoke(value);
            }
        }
    }

    public int Currency
    {
        // PlayerPrefs.GetInt returns 0 when the key is absent, so a new player starts with no
        // currency.
        get { return PlayerPrefs.GetInt("PUT SOME PLAYER PREFS KEY HERE"); }
        set
        {
            // Every assignment, including the += and -= in the handlers, raises the update event
            // with the new total.
            PlayerPrefs.SetInt("PUT SOME PLAYER PREFS KEY HERE", value);
            OnCurrencyCountUpdatedEvent?.Invoke(value);
        }
    }

    #endregion

    #region Region : Private configurations.

    // This key used for upgrades saved in the player prefs
    private const string UPGRADES_DATA_SAVE_KEY = "inventory-config";
    // This key used for items saved in the player prefs
    private const string ITEMS_DATA_SAVE_KEY = "items-saved-data";

    private const string INVENTORY_CONFIG_LOCAL_FILENAME = "inventory-config";
    [SerializeField] private string inventoryConfigUrl = "https://drive.google.com/uc?export=download&id=YOUR_FILE_ID";
    
    private bool isInitialized;

    #endregion

    private void Awake()
    {
        // A second instance leaves the existing singleton in place and subscribes to nothing.
        if (instance != null)
            return;

        instance = this;
        isInitialized = false;
        DontDestroyOnLoad(gameObject);

        // We initialize everything here.
        upgradesDictionary = new Dictionary<string, PlayerUpgrade>(upgradesInfo.Count);
        itemsDictionary = new Dictionary<string, InventoryItem>();
        bundlesDictionary = new Dictionary<string, Bundle>();
        inventoryItems = new List<string>();

        // We subscribe to the upgrade level up event. 
        UpgradeElement.OnUpgradeLevelUpEvent += UpgradeElement_OnUpgradeLevelUpEvent;
        UpgradeElement.OnUnlockMaxLevelEvent += UpgradeElement_OnUnlockMaxLevelEvent;

        // We subscribe to the item buy event. 
        ItemElement.OnItemBuyButtonClickedEvent += ItemElement_OnItemBuyButtonClickedEvent;
        ItemElement.OnItemSoftBuyButtonClickedEvent += ItemElement_OnItemSoftBuyButtonClickedEvent;

        // We subscribe to the buy currency bundle event. 
        BundleElement.OnBundleBuyButtonClickedEvent += BundleElement_OnBundleBuyButtonClickedEvent;
    }

    /// <summary>
    /// Loading the inventory-config data from cloud and indexes or load the local version.
    /// </summary>
    public IEnumerator Init()
    {
        // Repeated calls after a completed run do nothing.
        if (isInitialized)
            yield break;

        // Initilize native info.
        Initialize();

        // We load the cloud configuration and create a local version. If the cloud request fails.
        // We use the last saved local configuration :-(
        yield return LoadInfo(inventoryConfigUrl,
                              INVENTORY_CONFIG_LOCAL_FILENAME);

        // These run after LoadInfo so saved data lands on fully configured entries;
        // RestorePurchasedItems must follow LoadInventoryItemsData because loading replaces the
        // owned-items list.
        LoadUpgradesSavedData();
        LoadInventoryItemsData();
        RestorePurchasedItems();

        isInitialized = true;
    }

    /// <summary>
    /// An item whose id has no store product is skipped, even when flagged owned by default;
    /// duplicates are refused by AddItemToInventory.
    /// </summary>
    private void RestorePurchasedItems()
    {
        for (int i = 0; i < itemsInfo.Count; i++)
        {
            var item = itemsInfo[i];
            var product = InAppPurchaseManager.GetProduct(item.ItemId);

            if (product == null)
                continue;


            if (product.hasReceipt || item.IsItemOwnedByDefault)
                AddItemToInventory(item.ItemId);
        }
    }

    /// <summary>
    /// Loads all the json data from cloud and indexes.
    /// </summary>
    private IEnumerator LoadInfo(string downloadURL, string localFileName)
    {
        UnityWebRequest configRequest = new UnityWebRequest(downloadURL, "GET");
        configRequest.downloadHandler = new DownloadHandlerBuffer();

        Debug.Log("Starting Inventory Configuration Web Request...");
        // Config request timeout !
        configRequest.timeout = 10;

        // Wait For request complete !
        yield return configRequest.Send();

        string dataJson = configRequest.downloadHandler.text;
        Debug.Log("RESPONSE \n" + dataJson);

        // Handle web request errors and use the local version if there are any.
        if (string.IsNullOrEmpty(dataJson) || configRequest.isError)
        {

            if (System.IO.File.Exists(Application.persistentDataPath + "/" + localFileName + ".json"))
            {
                dataJson = System.IO.File.ReadAllText(Application.persistentDataPath + "/" + localFileName + ".json");
                if (string.IsNullOrEmpty(dataJson))
                    dataJson = Resources.Load(localFileName, typeof(TextAsset)).ToString();
            }
            else
            {
                dataJson = Resources.Load(localFileName, typeof(TextAsset)).ToString();
            }
        }
        else
        {
            // A successful response replaces the cache so the next failed request reads this
            // version.
            System.IO.File.WriteAllText(Application.persistentDataPath + "/" + localFileName + ".json", dataJson);
        }
        configRequest.Dispose();


        // Parse all the data into the native dictionaries.
        var config = JsonConvert.DeserializeObject<InventoryConfiguration>(dataJson);

        for(int i = 0; config.UpgradesInfo != null && i < config.UpgradesInfo.Count; i++)
        {
            PlayerUpgradeInfo upgradeInfo = config.UpgradesInfo[i];

            if (upgradesDictionary.ContainsKey(upgradeInfo.UpgradeId))
            {
                PlayerUpgrade upgrade = upgradesDictionary[upgradeInfo.UpgradeId];
                upgrade.Initialize(upgradeInfo);
            }
        }

        for(int i = 0; config.ItemsInfo != null && i < config.ItemsInfo.Count; i++)
        {
            InventoryItemInfo itemInfo = config.ItemsInfo[i];

            if (itemsDictionary.ContainsKey(itemInfo.ItemId))
            {
                InventoryItem item = itemsDictionary[itemInfo.ItemId];
                item.Initialize(itemInfo);
            }
        }

        for (int i = 0; config.BundlesInfo != null && i < config.BundlesInfo.Count; i++)
        {
            BundleInfo bundleInfo = config.BundlesInfo[i];

            if (bundlesDictionary.ContainsKey(bundleInfo.BundleId))
            {
                Bundle bundle = bundlesDictionary[bundleInfo.BundleId];
                bundle.Initialize(bundleInfo);
            }
        }
    }

    /// <summary>
    /// Initialize all the native info and indexes everything.
    /// </summary>
    private void Initialize()
    {
        // Dictionary.Add throws on a duplicate id, so ids must be unique within each list.
        for (int i = 0; i < upgradesInfo.Count; i++)
        {
            upgradesInfo[i].InitializeInfo();
            upgradesDictionary.Add(upgradesInfo[i].UpgradeId, upgradesInfo[i]);
        }

        for (int i = 0; i < itemsInfo.Count; i++)
        {
            itemsInfo[i].InitializeInfo();
            itemsDictionary.Add(itemsInfo[i].ItemId, itemsInfo[i]);
        }

        for(int i = 0; i < bundles.Count; i++)
        {
            bundles[i].InitializeInfo();
            bundlesDictionary.Add(bundles[i].BundleId, bundles[i]);
        }      
    }
    
    public bool AddItemToInventory(string itemId)
    {
        // Returns false for an id already owned, so the list never holds duplicates.
        if (IsItemOwned(itemId))
            return false;

        inventoryItems.Add(itemId);

        return true;
    }

    public bool IsItemOwned(string itemId)
    {
        return inventoryItems.Contains(itemId);
    }

    public InventoryItem GetItemInfo(string itemId)
    {
        // The dictionary indexer throws KeyNotFoundException for unknown ids; the getters below
        // behave the same.
        return itemsDictionary[itemId];
    }

    public PlayerUpgrade GetPlayerUpgradeInfo(string upgradeId)
    {
        return upgradesDictionary[upgradeId];
    }

    public int GetCurrentValueForUpgrade(string upgradeId)
    {
        PlayerUpgrade upgrade = upgradesDictionary[upgradeId];
        return Mathf.FloorToInt(upgrade.ValueForCurrentLevel);
    }

    public Bundle GetBundle(string bundleId)
    {
        return bundlesDictionary[bundleId];
    }

    #region
    private void LoadUpgradesSavedData()
    {
        // With no saved string, deserialization yields null and the current default levels are
        // written out instead.
        List<PlayerUpgradeData> upgradesData = JsonConvert.DeserializeObject(PlayerPrefs.GetString(UPGRADES_DATA_SAVE_KEY),
            typeof(List<PlayerUpgradeData>)) as List<PlayerUpgradeData>;

        if(upgradesData == null)
        {
            SaveUpgradesData();
            return;
        }

        Debug.Log(PlayerPrefs.GetString(UPGRADES_DATA_SAVE_KEY));

        for (int i = 0; i < upgradesData.Count; i++)
        {
            PlayerUpgradeData data = upgradesData[i];
            // Saved entries are matched by id; levels for upgrades no longer in the catalog are
            // dropped.
            if(upgradesDictionary.ContainsKey(data.UpgradeId))
            {
                PlayerUpgrade upgrade = upgradesDictionary[data.UpgradeId];
                upgrade.PlayerUpgradeData.Initialize(data);
            }
        }
    }

    private void SaveUpgradesData()
    {
        PlayerUpgradeData[] upgradesData = new PlayerUpgradeData[upgradesInfo.Count];
        for(int i = 0; i < upgradesInfo.Count; i++)
        {
            // The runtime data objects are built with an empty id, so each saved copy pairs the
            // upgrade's id with its current level.
            upgradesData[i] = new PlayerUpgradeData(upgradesInfo[i].UpgradeId,
                                                    upgradesInfo[i].PlayerUpgradeData);
            upgradesInfo[i].PlayerUpgradeData.Initialize(upgradesData[i]);
        }

        string dataToJson = JsonConvert.SerializeObject(upgradesData);

        PlayerPrefs.SetString(UPGRADES_DATA_SAVE_KEY, dataToJson);
        // Forces a disk write so level purchases survive an abrupt quit.
        PlayerPrefs.Save();
    }

    private void SaveItemsData()
    {
        string dataToJson = JsonConvert.SerializeObject(inventoryItems);
        PlayerPrefs.SetString(ITEMS_DATA_SAVE_KEY, dataToJson);
    }

    private void LoadInventoryItemsData()
    {
        Debug.Log(PlayerPrefs.GetString(ITEMS_DATA_SAVE_KEY, "[]"));
        // The "[]" default yields an empty list on first launch.
        inventoryItems = JsonConvert.DeserializeObject(PlayerPrefs.GetString(ITEMS_DATA_SAVE_KEY, "[]"),
                                                       typeof(List<string>)) as List<string>;
    }
    #endregion

    #region Reqion : Inventory events listeners.
    private void UpgradeElement_OnUpgradeLevelUpEvent(string upgradeId, UpgradeElement element)
    {
        PlayerUpgrade upgrade = upgradesDictionary[upgradeId];
        // GetPriceForLevel clamps the level, so at max level this returns the max level's price.
        // Example: level 3 with prices [10,20,30,40,50] costs 40.
        float upgradeCost = upgrade.GetPriceForLevel(upgrade.CurrentUpgradeLevel + 1); // +1 to get the next level price.

        if (Currency < upgradeCost)
        {
            // Example: cost 40 with 25 currency raises the event with 15; the level and balance
            // stay unchanged.
            float neededCurrency = upgradeCost - Currency;
            OnCurrencyNotEnoughtEvent?.Invoke(Mathf.FloorToInt(neededCurrency));
            return;
        }

        // The level is saved before currency is deducted; the deduction uses the floored cost.
        upgrade.LevelUp();
        SaveUpgradesData();

        Currency -= Mathf.FloorToInt(upgradeCost);

        element.UpdateElementUI(upgrade);
    }

    private void UpgradeElement_OnUnlockMaxLevelEvent(string upgradeId, UpgradeElement element)
    {
        PlayerUpgrade upgrade = upgradesDictionary[upgradeId];
        // Total of every remaining level's price; see GetPriceForMaxLevel.
        float upgradeCost = upgrade.GetPriceForMaxLevel();

        if (Currency < upgradeCost)
        {
            float neededCurrency = upgradeCost - Currency;
            OnCurrencyNotEnoughtEvent?.Invoke(Mathf.FloorToInt(neededCurrency));
            return;
        }

        upgrade.MaxLevelUp();
        SaveUpgradesData();

        Currency -= Mathf.FloorToInt(upgradeCost);

        element.UpdateElementUI(upgrade);
    }

    private void ItemElement_OnItemBuyButtonClickedEvent(string itemId, ItemElement element)
    {
        // The inventory update runs only in the success callback; the third argument is passed as
        // null.
        InAppPurchaseManager.Purchase(itemId, (product) =>
        {
            AddItemToInventory(itemId);
            element.UpdateElementUI(itemsDictionary[itemId]);
            SaveItemsData();
        }, null);
    }

    private void ItemElement_OnItemSoftBuyButtonClickedEvent(string itemId, ItemElement element)
    {
        // No currency is checked or deducted here; the item is simply added, shown and saved.
        AddItemToInventory(itemId);
        element.UpdateElementUI(itemsDictionary[itemId]);
        SaveItemsData();
    }

    private void BundleElement_OnBundleBuyButtonClickedEvent(string bundleId)
    {
        InAppPurchaseManager.Purchase(bundleId, (product) => 
        {
            // Credits the bundle's value, floored to an int, only after the store confirms the
            // purchase.
            Currency += Mathf.FloorToInt(bundlesDictionary[bundleId].BundleValue);
        }, null);
    }
    #endregion
}
