/*
 * Groups upgrade, item and bundle info lists into one settable container.
 */
using System.Collections.Generic;

public class InventoryConfiguration
{
    public List<PlayerUpgradeInfo> UpgradesInfo { get; set; }
    public List<InventoryItemInfo> ItemsInfo { get; set; }
    public List<BundleInfo> BundlesInfo { get; set; }
}
