/*
 * Drives the shop UI through the Game and Player helpers and checks the currency display, tab
 * switching, upgrade purchases and scrolling against InventoryManager and PlayerPrefs. Each test
 * resets through StartWith, clicks UI paths, and reads back text, active flags, scales and alphas.
 * The upgrade tests follow health, the first row (Game.Row), so later numbers in a test depend on
 * the purchases made earlier in that test.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// The currency is seeded between the reset and the start, so the started game sees it as its
    /// starting balance.
    /// </summary>
    static void StartWith(int currency)
    {
        Game.Fresh();
        PlayerPrefs.SetInt(Game.CurrencyKey, currency);
        Game.Start();
    }

    [Fact]
    public void Header_bar_keeps_the_currency_current_and_opens_the_shop_tabs()
    {
        StartWith(300);
        Assert.Equal("300", Game.Text("HeaderBar/Currency"));
        // Setting Currency directly, with no click, must still update the header text.
        InventoryManager.instance.Currency = 450;
        Assert.Equal("450", Game.Text("HeaderBar/Currency"));

        // AddCurrency and OpenShop open the same window on different tabs: AddCurrency shows
        // Bundles, and OpenShop shows Upgrades.
        Assert.True(Player.Click("HeaderBar/AddCurrency"));
        Assert.True(Game.Active("ShopWindow/ScrollRect/Bundles"));
        Assert.False(Game.Active("ShopWindow/ScrollRect/Upgrades"));

        Assert.True(Player.Click("HeaderBar/OpenShop"));
        Assert.True(Game.Active("ShopWindow/ScrollRect/Upgrades"));
        Assert.False(Game.Active("ShopWindow/ScrollRect/Bundles"));
    }

    [Fact]
    public void Shop_window_tabs_switch_content_and_close_and_too_little_currency_opens_bundles()
    {
        StartWith(0);
        Player.Click("HeaderBar/OpenShop");
        Assert.True(Player.Click("ShopWindow/Tabs/ItemsTab/Background"));
        // The wait comes before the scale checks, which expect the selected tab's background at a
        // y-scale of 1.5 and the other tabs at 1.
        Player.Wait(0.6f);
        Assert.True(Game.Active("ShopWindow/ScrollRect/Items"));
        Assert.False(Game.Active("ShopWindow/ScrollRect/Upgrades"));
        Assert.False(Game.Active("ShopWindow/ScrollRect/Bundles"));
        Assert.Equal(1.5f, Game.Get<Transform>("ShopWindow/Tabs/ItemsTab/Background").localScale.y, 3);
        Assert.Equal(1f, Game.Get<Transform>("ShopWindow/Tabs/UpgradesTab/Background").localScale.y, 3);

        Player.Click("ShopWindow/Tabs/UpgradesTab/Background");
        // With zero currency the level-up does not buy anything: health stays at level 1 and the
        // window switches to Bundles instead.
        Player.Click(Game.Row + "/LevelUp");
        Assert.True(Game.Active("ShopWindow/ScrollRect/Bundles"));
        Assert.Equal(1, InventoryManager.instance.GetPlayerUpgradeInfo("health").CurrentUpgradeLevel);

        Assert.True(Player.Click("ShopWindow/Close"));
        Assert.False(Game.Active("ShopWindow"));
    }

    [Fact]
    public void Upgrades_tab_shows_each_upgrade_and_levels_it_up_for_currency()
    {
        StartWith(2000);
        Player.Click("HeaderBar/OpenShop");
        // Health at level 1 shows +12 hp, a next-level price of 120 and a price of 1800 for all
        // remaining levels; only the first bar segment is fully opaque, and the next is dimmed to
        // 0.4.
        Assert.Equal("Health", Game.Text(Game.Row + "/Title"));
        Assert.Equal("+12", Game.Text(Game.Row + "/Value"));
        Assert.Equal("hp", Game.Text(Game.Row + "/Symbol"));
        Assert.Equal("120", Game.Text(Game.Row + "/LevelUp/Price"));
        Assert.Equal("1800", Game.Text(Game.Row + "/MaxLevelUp/Price"));
        Assert.Equal("Damage", Game.Text(Game.Row + "[1]/Title"));
        Assert.Equal(1f, Game.Get<Image>(Game.Row + "/Bar/Segment1").canvasRenderer.GetAlpha());
        Assert.Equal(0.4f, Game.Get<Image>(Game.Row + "/Bar/Segment2").canvasRenderer.GetAlpha());

        // Trace: 2000 - 120 = 1880. The next level costs 240, and the max-level price drops by the
        // 120 just paid, so 1800 - 120 = 1680.
        Player.Click(Game.Row + "/LevelUp");
        Player.Wait(0.7f);
        Assert.Equal(1880, InventoryManager.instance.Currency);
        Assert.Equal("1880", Game.Text("HeaderBar/Currency"));
        Assert.Equal("+25", Game.Text(Game.Row + "/Value"));
        Assert.Equal("240", Game.Text(Game.Row + "/LevelUp/Price"));
        Assert.Equal("1680", Game.Text(Game.Row + "/MaxLevelUp/Price"));
        Assert.Equal(1f, Game.Get<Image>(Game.Row + "/Bar/Segment2").canvasRenderer.GetAlpha(), 3);
        // The new level is saved at once under inventory-config as a JSON list of
        // PlayerUpgradeData.
        var saved = JsonConvert.DeserializeObject<List<PlayerUpgradeData>>(PlayerPrefs.GetString("inventory-config"));
        Assert.Equal(2, saved.Find(data => data.UpgradeId == "health").CurrentUpgradeLevel);
        Assert.False(Game.Active(Game.Row + "/FullyUpgraded"));

        // The rest costs 1680, so 1880 - 1680 = 200 remains; level 5 is the last level, where the
        // value is +70 and FullyUpgraded shows.
        Player.Click(Game.Row + "/MaxLevelUp");
        Assert.Equal(200, InventoryManager.instance.Currency);
        Assert.Equal(5, InventoryManager.instance.GetPlayerUpgradeInfo("health").CurrentUpgradeLevel);
        Assert.Equal("+70", Game.Text(Game.Row + "/Value"));
        Assert.True(Game.Active(Game.Row + "/FullyUpgraded"));
    }

    [Fact]
    public void Dragging_moves_the_vertical_upgrades_and_not_the_paged_items()
    {
        StartWith(0);
        Player.Click("HeaderBar/OpenShop");
        // A 200-unit drag gives the vertical list a normalized position of 0.2; on the Items tab
        // the same drag leaves the horizontal position at 0.
        Assert.True(Player.Drag("ShopWindow/ScrollRect", 200));
        Assert.Equal(0.2f, Game.Get<ScrollRect>("ShopWindow/ScrollRect").verticalNormalizedPosition, 3);

        Player.Click("ShopWindow/Tabs/ItemsTab/Background");
        Player.Drag("ShopWindow/ScrollRect", 200);
        Assert.Equal(0f, Game.Get<ScrollRect>("ShopWindow/ScrollRect").horizontalNormalizedPosition);
    }

    [Fact]
    public void Upgrade_levels_and_prices_stay_within_the_levels_there_are()
    {
        StartWith(0);
        var upgrade = InventoryManager.instance.GetPlayerUpgradeInfo("health");
        // Level 9 lies past the last level yet still returns 70, the value shown at level 5.
        Assert.Equal(12, upgrade.GetValueForLevel(0));
        Assert.Equal(70, upgrade.GetValueForLevel(9));
        Assert.Equal(960, upgrade.GetPriceForLevel(9));
        Assert.Equal(1800, upgrade.GetPriceForMaxLevel());

        // Starting from level 1, six calls would pass level 5, but the level stops there and the
        // max-level price becomes 0.
        for (int i = 0; i < 6; i++) upgrade.LevelUp();
        Assert.Equal(5, upgrade.CurrentUpgradeLevel);
        Assert.True(upgrade.IsMaxLevel);
        Assert.Equal(0, upgrade.GetPriceForMaxLevel());
    }
}
