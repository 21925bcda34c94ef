/*
 * Builds each scene's object tree in code and sets every component field, private serialized ones
 * included, so the player can run the lifecycle as if the scene came from the editor. Register
 * hands four builders to the Player by name. Loading holds the inventory definitions, a purchasing
 * manager listing every item and bundle id, and a loader that goes on to Shop. Shop builds the
 * header, the weapon button and a tabbed window with three contents and paging, plus two prefabs
 * for the contents to clone. The Player runs builders with lifecycle calls deferred, so fields set
 * after AddComponent are in place before Awake.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code the way the editor would have set them up: every object and
/// every inspector field, then the player runs the lifecycle.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// A closed loopback port: no cloud config, so the cached or the bundled one is used.
    /// </summary>
    public const string NoCloud = "http://127.0.0.1:9/inventory-config.json";

    /// <summary>
    /// These ids must match the item and bundle ids given in BuildLoading, because the purchasing
    /// products and the shop's bundle elements are built from these arrays.
    /// </summary>
    static string[] itemIds = { "sword", "axe", "blaster" };
    static string[] bundleIds = { "gold_small", "gold_large" };

    public static void Register(string configUrl)
    {
        // As a menu would: the VR switch leads to the VR scene.
        ApplicationModel.nextScene = "VR";

        // The lambda keeps configUrl, so every later load of Loading uses the same URL.
        Player.RegisterScene("Loading", () => BuildLoading(configUrl));
        Player.RegisterScene("Shop", BuildShop);
        Player.RegisterScene("SwitchToVR", () => new GameObject("SwitchToVR").AddComponent<SwitchToVRManager>());
        Player.RegisterScene("VR", BuildVR);
    }

    #region REGION : Loading scene.

    static void BuildLoading(string configUrl)
    {
        var inventory = new GameObject("InventoryManager");
        var manager = inventory.AddComponent<InventoryManager>();
        // Set is used here because it reaches the field whether it is public or not.
        Set(manager, ("inventoryConfigUrl", configUrl));
        // Each upgrade has five prices and five values, one per level, matching the
        // maxUpgradeLevel of 5 set in Upgrade; the first health level costs 0 and gives 10.
        manager.upgradesInfo = new List<PlayerUpgrade>
        {
            Upgrade(inventory, "health", "Health", "More hit points", "hp", new List<float> { 0, 100, 200, 400, 800 }, new List<int> { 10, 20, 30, 40, 50 }),
            Upgrade(inventory, "damage", "Damage", "Harder hits", "%", new List<float> { 0, 150, 300, 600, 1200 }, new List<int> { 5, 10, 15, 20, 25 })
        };
        // The three parameter values of each item follow the key order damage, speed,
        // critical_factor set in Item; the sword's damage is 10 of a maximum of 50.
        manager.itemsInfo = new List<InventoryItem>
        {
            Item(inventory, "sword", "Short Sword", InventoryItemInfo.ItemPriceType.InGameCurrency, 0, true, new List<float> { 10, 6, 2 }),
            Item(inventory, "axe", "Battle Axe", InventoryItemInfo.ItemPriceType.InGameCurrency, 500, false, new List<float> { 20, 4, 3 }),
            Item(inventory, "blaster", "Blaster", InventoryItemInfo.ItemPriceType.Paid, 4.99f, false, new List<float> { 35, 8, 4 })
        };
        // The bundles are worth 500 and 3000.
        manager.bundles = new List<Bundle> { Bundle(inventory, "gold_small", 500), Bundle(inventory, "gold_large", 3000) };

        // Concat yields sword, axe, blaster, gold_small, gold_large; the two gold ids are found in
        // bundleIds and become Consumable, and the three items become NonConsumable.
        new GameObject("InAppPurchaseManager").AddComponent<InAppPurchaseManager>().products = itemIds.Concat(bundleIds)
            .Select(id => new PurchasableProduct { id = id, productType = bundleIds.Contains(id) ? ProductType.Consumable : ProductType.NonConsumable })
            .ToList();
        new GameObject("PurchaseRestoreManager").AddComponent<PurchaseRestoreManager>();
        new GameObject("Loading").AddComponent<LoadingManager>().nextScene = "Shop";
    }

    static PlayerUpgrade Upgrade(GameObject inventory, string id, string title, string description, string symbol, List<float> prices, List<int> values)
    {
        // Each upgrade, item and bundle is a child of the InventoryManager object and carries a
        // RectTransform from Obj.
        var upgrade = Obj(id, inventory.transform).AddComponent<PlayerUpgrade>();
        // A field name that does not exist on the type makes Set throw, so these strings must
        // match the component's field names exactly.
        Set(upgrade, ("upgradeId", id), ("upgradeTitle", title), ("upgradeDescription", description), ("maxUpgradeLevel", 5),
            ("upgradeSymbol", symbol), ("upgradeLevelPrices", prices), ("upgradeLevelValues", values));
        return upgrade;
    }

    static InventoryItem Item(GameObject inventory, string id, string name, InventoryItemInfo.ItemPriceType priceType, float price, bool ownedByDefault, List<float> values)
    {
        var item = Obj(id, inventory.transform).AddComponent<InventoryItem>();
        Set(item, ("itemId", id), ("itemName", name), ("itemPrice", price), ("priceType", priceType), ("type", InventoryItemInfo.ItemType.NonConsumable),
            ("itemParameterKeys", new List<string> { "damage", "speed", "critical_factor" }), ("itemParameterValues", values),
            ("itemParameterMaxValues", new List<float> { 50, 10, 5 }), ("isOwnedByDefault", ownedByDefault), ("itemPreview", new Sprite(id + "-preview")));
        return item;
    }

    static Bundle Bundle(GameObject inventory, string id, float value)
    {
        var bundle = Obj(id, inventory.transform).AddComponent<Bundle>();
        Set(bundle, ("bundleId", id), ("bundleValue", value));
        return bundle;
    }

    #endregion

    #region REGION : Shop scene.

    static void BuildShop()
    {
        // The window starts inactive, so neither it nor anything built under it gets Awake or
        // OnEnable until it is activated.
        var window = Obj("ShopWindow", null, false).AddComponent<UpgradeShopWindow>();

        var header = Obj("HeaderBar").AddComponent<HeaderBarController>();
        header.currencyConter = Label("Currency", header.transform);
        // The level label starts at "1"; the currency label starts empty.
        header.levelCounter = Label("Level", header.transform, "1");
        header.experienceBar = Obj("Experience", header.transform).AddComponent<Slider>();
        header.addCurrencyButton = Obj("AddCurrency", header.transform).AddComponent<Button>();
        header.openShopButton = Obj("OpenShop", header.transform).AddComponent<Button>();
        header.shopWindow = window;

        // Click looks up the Button component, so ActiveWeapon needs a Button alongside its
        // ActiveWeaponButton.
        var weapon = Obj("ActiveWeapon");
        weapon.AddComponent<Button>();
        var weaponButton = weapon.AddComponent<ActiveWeaponButton>();
        weaponButton.imagePreview = Obj("Preview", weapon.transform).AddComponent<Image>();
        weaponButton.shopWindow = window;

        var tabs = Obj("Tabs", window.transform);
        // The tabs are given in the same order as windowContents and windowContentOrientations:
        // tab 0 with Upgrades and Vertical, tab 1 with Items and Horizontal, tab 2 with Bundles
        // and Horizontal.
        window.windowTabs = new[] { "UpgradesTab", "ItemsTab", "BundlesTab" }.Select(name =>
        {
            var tab = Obj(name, tabs.transform).AddComponent<UpgradeShopTab>();
            // The tab's background is a Button, so a click path such as
            // ShopWindow/Tabs/ItemsTab/Background reaches it.
            tab.background = Obj("Background", tab.transform).AddComponent<Button>().transform;
            return tab;
        }).ToList();

        // All three contents are children of this one scroll rect, which is shared with the paging
        // controls and the window.
        var scrollRect = Obj("ScrollRect", window.transform).AddComponent<DraggableScrollRect>();
        var upgrades = Obj("Upgrades", scrollRect.transform).AddComponent<UpgradesContent>();
        upgrades.upgradeElementPrefab = UpgradeElementPrefab();
        var items = Obj("Items", scrollRect.transform).AddComponent<ItemsContent>();
        items.itemElementPrefab = ItemElementPrefab();
        items.showHorizontalControls = true;
        var bundles = Obj("Bundles", scrollRect.transform);
        // Bundle elements are built directly in the scene, one per bundle id, rather than cloned
        // from a prefab.
        foreach (var id in bundleIds)
        {
            var element = Obj(id, bundles.transform).AddComponent<BundleElement>();
            element.bundleId = id;
            element.valueLable = Label("Value", element.transform);
            element.buyButton = Obj("Buy", element.transform).AddComponent<Button>();
            element.buyButtonText = Label("Price", element.buyButton.transform);
        }
        window.windowContents = new List<GameObject> { upgrades.gameObject, items.gameObject, bundles };
        window.windowContentOrientations = new List<UpgradeShopWindow.ContentOrientation>
        {
            UpgradeShopWindow.ContentOrientation.Vertical, UpgradeShopWindow.ContentOrientation.Horizontal, UpgradeShopWindow.ContentOrientation.Horizontal
        };

        // The paging controls and the window use the same scroll rect.
        var paging = Obj("Paging", window.transform).AddComponent<HorizontalViewControlls>();
        paging.previousButton = Obj("Previous", paging.transform).AddComponent<Button>();
        paging.nextButton = Obj("Next", paging.transform).AddComponent<Button>();
        paging.pageCounter = Label("Counter", paging.transform);
        paging.scrollRect = scrollRect;
        window.horizontalViewControls = paging;
        window.scrollRect = scrollRect;
        window.closeButton = Obj("Close", window.transform).AddComponent<Button>();

        // The bundle title is its own root, outside the window, so it is active while the window
        // is hidden.
        var title = Label("BundleTitle", null, "Gold");
        title.gameObject.AddComponent<PurchaseTitleLabel>().product = new PurchasableProduct { id = "gold_small", productType = ProductType.Consumable };
    }

    /// <summary>
    /// The element is built like a scene object, then Player.Prefab takes it out of the scene
    /// before lifecycle calls run. As a result, it never gets Awake and serves only as the original
    /// for Instantiate.
    /// </summary>
    static GameObject UpgradeElementPrefab()
    {
        var element = Obj("UpgradeElement").AddComponent<UpgradeElement>();
        element.upgradeTitle = Label("Title", element.transform);
        element.currentUpgradeValue = Label("Value", element.transform);
        element.upgradeTypeSymbol = Label("Symbol", element.transform);
        element.levelUpButton = Obj("LevelUp", element.transform).AddComponent<Button>();
        element.buttonPriceLabel = Label("Price", element.levelUpButton.transform);
        element.maxLevelUpButton = Obj("MaxLevelUp", element.transform).AddComponent<Button>();
        element.maxButtonPriceLabel = Label("Price", element.maxLevelUpButton.transform);
        // The fully-upgraded image starts inactive.
        element.fullyUpgradedImage = Obj("FullyUpgraded", element.transform, false).AddComponent<Image>();
        element.fullyUpgradedImage.sprite = new Sprite("fully-upgraded");

        element.upgradeBar = Obj("Bar", element.transform).AddComponent<UpgradeBar>();
        // Range(1, 5) yields levels 1 to 5, giving Segment1 to Segment5, one per upgrade level.
        element.upgradeBar.segments = Enumerable.Range(1, 5).Select(level =>
        {
            var segment = Obj("Segment" + level, element.upgradeBar.transform).AddComponent<UpgradeBarSegment>();
            segment.segmentTexture = segment.gameObject.AddComponent<Image>();
            segment.segmentTexture.sprite = new Sprite("segment");
            segment.levelNumber = Label("Level", segment.transform);
            segment.upgradeValue = Label("Value", segment.transform);
            segment.upgradeSymbol = Label("Symbol", segment.transform);
            return segment;
        }).ToList();
        return Player.Prefab(element.gameObject);
    }

    static GameObject ItemElementPrefab()
    {
        var card = Obj("ItemElement").AddComponent<ItemElement>();
        card.itemNameLabel = Label("Name", card.transform);
        card.itemPreviewImage = Obj("Preview", card.transform).AddComponent<Image>();
        card.damageProgressBar = Obj("Damage", card.transform).AddComponent<Slider>();
        card.speedProgressBar = Obj("Speed", card.transform).AddComponent<Slider>();
        card.criticalProgressBar = Obj("Critical", card.transform).AddComponent<Slider>();
        card.buySoftButton = Obj("SoftBuy", card.transform).AddComponent<Button>();
        card.buyButton = Obj("Buy", card.transform).AddComponent<Button>();
        card.buyButtonPriceLabel = Label("Price", card.buyButton.transform);
        // The select button starts inactive and shows "SELECT".
        card.itemSelectButton = Obj("Select", card.transform, false).AddComponent<Button>();
        card.selectButtonText = Label("Label", card.itemSelectButton.transform, "SELECT");
        return Player.Prefab(card.gameObject);
    }

    #endregion

    #region REGION : VR scene.

    /// <summary>
    /// The VR objects are made with new GameObject, so they have a plain Transform, which Show
    /// prints as a position.
    /// </summary>
    static void BuildVR()
    {
        var mover = new GameObject("Mover").AddComponent<MoveTest>();

        var follower = new GameObject("Follower").AddComponent<TestFollow>();
        follower.target = mover.transform;
        // The follower targets the mover at a distance of 2, and the shadow starts at (0, 5, 0)
        // following the same transform.
        follower.followDistance = 2;

        var shadow = new GameObject("Shadow");
        shadow.transform.position = new Vector3(0, 5, 0);
        shadow.AddComponent<MovementFollower>().followedObject = mover.transform;
    }

    #endregion

    #region REGION : Builder helpers.

    /// <summary>
    /// Every object made here gets a RectTransform. A null parent leaves the object unparented. The
    /// active flag is applied after parenting.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var created = new GameObject(name, typeof(RectTransform));
        if (parent != null) created.transform.SetParent(parent);
        created.SetActive(active);
        return created;
    }

    /// <summary>
    /// A label with no text given starts with an empty string.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Sets inspector fields, private [SerializeField] ones too.
    /// </summary>
    static void Set(object target, params (string field, object value)[] fields)
    {
        // GetField returns null for a misspelled name or for a private field declared only on a
        // base class, and SetValue then throws. A value whose type does not fit the field, such as
        // a float for an int field, also throws.
        foreach (var (field, value) in fields)
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    #endregion
}
