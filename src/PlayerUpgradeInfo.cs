/*
 * Static upgrade configuration: id, texts, maximum level, base price, multiplier, symbol and
 * per-level price and value lists. Newtonsoft fills the private fields from the configuration JSON
 * through the parameterless constructor, and the JsonIgnore getters keep each value from being
 * written twice. PlayerUpgrade builds one from inspector values with the full constructor, then
 * Initialize overwrites all of its fields with the parsed JSON copy.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerUpgradeInfo
{
    [JsonProperty]
    private string upgradeId;
    [JsonProperty]
    private string upgradeTitle;
    [JsonProperty]
    private string upgradeDescription;
    [JsonProperty]
    private int maxUpgradeLevel;
    [JsonProperty]
    private float upgradeBasePrice;
    [JsonProperty]
    private float upgradePriceMultiplier;
    [JsonProperty]
    private string upgradeSymbol;
    [JsonProperty]
    private List<float> upgradeLevelPrices;
    [JsonProperty]
    private List<int> upgradeLevelValues;

    /// <summary>
    /// Used by the deserializer; fields missing from the JSON keep these defaults, and the two
    /// lists stay null.
    /// </summary>
    [JsonConstructor]
    public PlayerUpgradeInfo() 
    {
        upgradeId = string.Empty;
        maxUpgradeLevel = 0;
        upgradeBasePrice = 0;
        upgradePriceMultiplier = 0;
    }

    public PlayerUpgradeInfo(string newUpgradeId, string newUpgradeTitle, string newUpgradeDescription, int newMaxUpgradeLevel,
                                float newUpgradeBasePrice, float newUpgradePriceMultiplier, string newUpgradeSymbol,
                                List<float> newUpgradeLevelPrices, List<int> newUpgradeLevelValues)
    {
        upgradeId = newUpgradeId;
        upgradeTitle = newUpgradeTitle;
        upgradeDescription = newUpgradeDescription;
        maxUpgradeLevel = newMaxUpgradeLevel;
        upgradeBasePrice = newUpgradeBasePrice;
        upgradePriceMultiplier = newUpgradePriceMultiplier;
        upgradeSymbol = newUpgradeSymbol;
        // Lists are stored by reference, not copied.
        upgradeLevelPrices = newUpgradeLevelPrices;
        upgradeLevelValues = newUpgradeLevelValues;
    }

    [JsonIgnore]
    public string UpgradeId { get { return upgradeId; } }
    [JsonIgnore]
    public string UpgradeTitle { get { return upgradeTitle; } }
    [JsonIgnore]
    public string UpgradeDescription { get { return upgradeDescription; } }
    [JsonIgnore]
    public int MaxUpgradeLevel { get { return maxUpgradeLevel; } }
    [JsonIgnore]
    public float UpgradeBasePrice { get { return upgradeBasePrice; } }
    [JsonIgnore]
    public float UpgradePriceMultiplier { get { return upgradePriceMultiplier; } }
    [JsonIgnore]
    public string UpgradeSymbol { get { return upgradeSymbol; } }
    [JsonIgnore]
    public List<float> UpgradeLevelPrices { get { return upgradeLevelPrices; } }
    [JsonIgnore]
    public List<int> UpgradeLevelValues { get { return upgradeLevelValues; } }
    /// <summary>
    /// Every field is replaced, including the id and both lists, which become the deserialized
    /// instances; a null list in the JSON becomes null here.
    /// </summary>
    public void Initialize(PlayerUpgradeInfo jsonInfo)
    {
        upgradeId = jsonInfo.UpgradeId;
        upgradeTitle = jsonInfo.UpgradeTitle;
        upgradeDescription = jsonInfo.UpgradeDescription;
        maxUpgradeLevel = jsonInfo.MaxUpgradeLevel;
        upgradeBasePrice = jsonInfo.UpgradeBasePrice;
        upgradePriceMultiplier = jsonInfo.UpgradePriceMultiplier;
        upgradeSymbol = jsonInfo.UpgradeSymbol;
        upgradeLevelPrices = jsonInfo.UpgradeLevelPrices;
        upgradeLevelValues = jsonInfo.UpgradeLevelValues;
    }
}
