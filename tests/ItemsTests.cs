using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ItemsTests
{
    /// <summary>
    /// Clicking ActiveWeapon opens the shop on the item list, the state that the card and paging
    /// tests start from.
    /// </summary>
    static void OpenItems()
    {
        Game.Fresh();
        Game.Start();
        Player.Click("ActiveWeapon");
    }

    [Fact]
    public void Item_cards_show_the_items_and_buy_and_select_them()
    {
        OpenItems();
        // Game.Card alone is the sword's card, [1] the axe's and [2] the blaster's, as the
        // purchases below confirm.
        Assert.Equal("Short Sword", Game.Text(Game.Card + "/Name"));
        Assert.Equal("sword-preview", Game.Get<Image>(Game.Card + "/Preview").sprite.name);
        // 22 passes only if the card raised maxValue to 50 before setting value, because the
        // stub's Slider clamps each value into 0..maxValue, and maxValue starts at 1.
        Assert.Equal(22, Game.Get<Slider>(Game.Card + "[1]/Damage").value);
        Assert.Equal(50, Game.Get<Slider>(Game.Card + "[1]/Damage").maxValue);
        Assert.Equal(4, Game.Get<Slider>(Game.Card + "[1]/Speed").value);
        Assert.Equal(3, Game.Get<Slider>(Game.Card + "[1]/Critical").value);
        Assert.Equal("$1.99", Game.Text(Game.Card + "[1]/Buy/Price"));
        Assert.Equal("SELECTED", Game.Text(Game.Card + "/Select/Label"));

        // SoftBuy works while approvePurchases is still unset: the axe is owned and saved, and its
        // paid Buy button is hidden.
        Assert.True(Player.Click(Game.Card + "[1]/SoftBuy"));
        Assert.True(InventoryManager.instance.IsItemOwned("axe"));
        Assert.Contains("axe", PlayerPrefs.GetString("items-saved-data"));
        Assert.Equal("SELECT", Game.Text(Game.Card + "[1]/Select/Label"));
        Assert.False(Game.Active(Game.Card + "[1]/Buy"));

        Player.Click(Game.Card + "[2]/Buy");
        Assert.False(InventoryManager.instance.IsItemOwned("blaster"));
        Assert.True(Game.Active(Game.Card + "[2]/Buy"));
        UnityPurchasing.approvePurchases = true;
        Player.Click(Game.Card + "[2]/Buy");
        Assert.True(InventoryManager.instance.IsItemOwned("blaster"));
        Assert.Contains("blaster", PlayerPrefs.GetString("items-saved-data"));

        // Selecting moves SELECTED to the axe and disables its button, while the sword's and
        // blaster's cards go back to SELECT.
        Assert.True(Player.Click(Game.Card + "[1]/Select"));
        Assert.Equal("axe", PlayerPrefs.GetString("current-item"));
        Assert.Equal("SELECTED", Game.Text(Game.Card + "[1]/Select/Label"));
        Assert.False(Game.Get<Button>(Game.Card + "[1]/Select").interactable);
        Assert.Equal("SELECT", Game.Text(Game.Card + "/Select/Label"));
        Assert.Equal("SELECT", Game.Text(Game.Card + "[2]/Select/Label"));
    }

    [Fact]
    public void Paging_steps_one_item_at_a_time_within_the_list()
    {
        OpenItems();
        var scrollRect = Game.Get<ScrollRect>("ShopWindow/ScrollRect");
        // Three cards give n/3 and a position of (n-1)/2: page 2 is 0.5 and page 3 is 1. Previous
        // on page 1 stays at 0, and a third Next on page 3 stays at 3/3 and 1.
        Assert.Equal("1/3", Game.Text("ShopWindow/Paging/Counter"));
        Player.Click("ShopWindow/Paging/Previous");
        Assert.Equal(0, scrollRect.horizontalNormalizedPosition);

        Player.Click("ShopWindow/Paging/Next");
        Player.Wait(0.4f);
        Assert.Equal("2/3", Game.Text("ShopWindow/Paging/Counter"));
        // Checked to three decimal places, after the wait has let the page move settle.
        Assert.Equal(0.5f, scrollRect.horizontalNormalizedPosition, 3);
        Player.Click("ShopWindow/Paging/Next");
        Player.Wait(0.4f);
        Player.Click("ShopWindow/Paging/Next");
        Player.Wait(0.4f);
        Assert.Equal("3/3", Game.Text("ShopWindow/Paging/Counter"));
        Assert.Equal(1f, scrollRect.horizontalNormalizedPosition, 3);

        // Clicking the items tab again goes back to page 1 and position 0.
        Player.Click("ShopWindow/Tabs/ItemsTab/Background");
        Assert.Equal("1/3", Game.Text("ShopWindow/Paging/Counter"));
        Assert.Equal(0, scrollRect.horizontalNormalizedPosition);
    }

    [Fact]
    public void Active_weapon_button_shows_the_selected_item_and_opens_the_items()
    {
        Game.Fresh();
        Game.Start();
        // A fresh data folder selects the sword; setting CurrentSelectedItem then changes the
        // preview without any click.
        Assert.Equal("sword-preview", Game.Get<Image>("ActiveWeapon/Preview").sprite.name);
        InventoryManager.instance.CurrentSelectedItem = "blaster";
        Assert.Equal("blaster-preview", Game.Get<Image>("ActiveWeapon/Preview").sprite.name);

        Assert.True(Player.Click("ActiveWeapon"));
        Assert.True(Game.Active("ShopWindow/ScrollRect/Items"));
    }

    [Fact]
    public void Bundles_show_value_and_price_and_a_paid_bundle_adds_its_value()
    {
        Game.Fresh();
        Game.Start();
        Player.Click("HeaderBar/AddCurrency");
        Assert.Equal("600", Game.Text("ShopWindow/ScrollRect/Bundles/gold_small/Value"));
        Assert.Equal("$4.99", Game.Text("ShopWindow/ScrollRect/Bundles/gold_large/Buy/Price"));

        // Declined first, so currency stays 0; once approved, gold_small adds its 600 to the
        // currency and the header.
        Player.Click("ShopWindow/ScrollRect/Bundles/gold_small/Buy");
        Assert.Equal(0, InventoryManager.instance.Currency);
        UnityPurchasing.approvePurchases = true;
        Player.Click("ShopWindow/ScrollRect/Bundles/gold_small/Buy");
        Assert.Equal(600, InventoryManager.instance.Currency);
        Assert.Equal("600", Game.Text("HeaderBar/Currency"));
    }

    [Fact]
    public void Purchase_title_label_drops_the_bracketed_part_of_the_store_title()
    {
        Game.Fresh();
        Game.Start();
        // The expected text keeps the trailing space left where the bracketed part of the title is
        // cut.
        Assert.Equal("Pouch of Gold ", Game.Text("BundleTitle"));
    }

    [Fact]
    public void A_completed_purchase_removes_ads_and_the_restore_manager()
    {
        Game.Fresh();
        Game.Start();
        Player.Click("HeaderBar/AddCurrency");
        Player.Click("ShopWindow/ScrollRect/Bundles/gold_small/Buy");
        Assert.NotNull(Player.Find("PurchaseRestoreManager"));

        UnityPurchasing.approvePurchases = true;
        Player.Click("ShopWindow/ScrollRect/Bundles/gold_small/Buy");
        // Read from the file on disk, so the purchase path must have called PlayerPrefs.Save, the
        // stub's only write.
        Assert.Contains("\"AdsRemoved\": 1", File.ReadAllText(Path.Combine(Game.DataPath, "PlayerPrefs.json")));
        Assert.Null(Player.Find("PurchaseRestoreManager"));
    }

    [Fact]
    public void An_item_with_a_receipt_is_owned_after_a_restart()
    {
        Game.Fresh();
        Game.Start();
        Assert.False(InventoryManager.instance.IsItemOwned("blaster"));

        Game.Quit();
        UnityPurchasing.GrantReceipt("blaster");
        Game.Start();
        Assert.True(InventoryManager.instance.IsItemOwned("blaster"));
    }

    [Fact]
    public void Selected_item_defaults_to_the_first_owned_by_default_else_the_first_item()
    {
        Game.Fresh();
        Game.Start();
        Assert.Equal("sword", InventoryManager.instance.CurrentSelectedItem);

        // The last argument is true for every item but the sword, and the selection moves to axe;
        // with it false for all, the selection falls back to sword. Initialize alone is enough,
        // with no restart.
        foreach (var item in InventoryManager.instance.itemsInfo)
            item.Initialize(new InventoryItemInfo(item.ItemId, item.ItemName, item.PriceType, item.ItemPrice, item.Type,
                item.ItemData.ItemParameters, item.ItemData.ItemParametersMax, item.ItemId != "sword"));
        Assert.Equal("axe", InventoryManager.instance.CurrentSelectedItem);

        foreach (var item in InventoryManager.instance.itemsInfo)
            item.Initialize(new InventoryItemInfo(item.ItemId, item.ItemName, item.PriceType, item.ItemPrice, item.Type,
                item.ItemData.ItemParameters, item.ItemData.ItemParametersMax, false));
        Assert.Equal("sword", InventoryManager.instance.CurrentSelectedItem);
    }

    [Fact]
    public void A_declined_purchase_calls_the_failure_and_never_the_success()
    {
        Game.Fresh();
        Game.Start();
        bool succeeded = false, failed = false;
        InAppPurchaseManager.Purchase("blaster", product => succeeded = true, product => failed = true);
        Assert.True(failed);
        Assert.False(succeeded);
    }
}
