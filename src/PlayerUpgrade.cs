/*
 * Scene-side definition of one upgrade: inspector fields are copied into a PlayerUpgradeInfo by
 * InitializeInfo, which the JSON configuration can later overwrite via Initialize, while a
 * separate PlayerUpgradeData holds the player's current level. Prices and values are per-level
 * lists indexed by level minus one. The getters other than the Editor ones read through these
 * objects, so they fail until InitializeInfo has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerUpgrade : MonoBehaviour
{
    [SerializeField]
    private string upgradeId;
    [SerializeField]
    private string upgradeTitle;
    [SerializeField]
    private string upgradeDescription;
    [SerializeField, Range(0, 5)]
    private int maxUpgradeLevel;
    [SerializeField]
    private float upgradeBasePrice;
    [SerializeField]
    private float upgradePriceMultiplier;
    [SerializeField]
    private string upgradeSymbol;
    [SerializeField]
    private List<float> upgradeLevelPrices;
    [SerializeField]
    private List<int> upgradeLevelValues;

    private PlayerUpgradeInfo playerUpgradeInfo;
    private PlayerUpgradeData playerUpgradeData;

    
    /// <summary>
    /// Expose raw inspector values, unaffected by any JSON overwrite of the info object.
    /// </summary>
    public string EditorUpgradeIdField { get { return upgradeId; } }
    public string EditorUpgradeTitleField { get { return upgradeTitle; } }
    public string EditorUpgradeDescriptionField { get { return upgradeDescription; } }
    public int EditorMaxUpgradeLevel { get { return maxUpgradeLevel; } }
    public float EditorUpgradeBasePrice { get { return upgradeBasePrice; } }
    public float EditorUpgradePriceMultiplier { get { return upgradePriceMultiplier; } }
    public string EditorUpgradeSymbol { get { return upgradeSymbol; } }
    public List<float> EditorUpgradeLevelPrices { get { return upgradeLevelPrices; } }
    public List<int> EditorUpgradeLevelValues { get { return upgradeLevelValues; } }

    #region REGION : Native upgrade trackers.
    public string UpgradeId { get { return PlayerUpgradeInfo.UpgradeId; } }
    public string UpgradeTitle { get { return PlayerUpgradeInfo.UpgradeTitle; } }
    public string UpgradeDescription { get { return PlayerUpgradeInfo.UpgradeDescription; } }
    public PlayerUpgradeInfo PlayerUpgradeInfo { get { return playerUpgradeInfo; } }
    public PlayerUpgradeData PlayerUpgradeData { get { return playerUpgradeData; } }
    public int CurrentUpgradeLevel { get { return playerUpgradeData.CurrentUpgradeLevel; } }
    #endregion

    #region REGION : Native upgrade callers.
    /// <summary>
    /// Uses equality, so a level set above the maximum does not count as max.
    /// </summary>
    public bool IsMaxLevel { get { return (playerUpgradeInfo.MaxUpgradeLevel == playerUpgradeData.CurrentUpgradeLevel); } }
    public float ValueForCurrentLevel { get { return GetValueForLevel(CurrentUpgradeLevel); } }
    public string UpgradeSymbol { get { return playerUpgradeInfo.UpgradeSymbol; } }
    #endregion

    #region REGION : Native upgrade operators.

    public void LevelUp()
    {
        // Does nothing at max level, so the level never passes MaxUpgradeLevel through this path.
        if (!IsMaxLevel)
            playerUpgradeData.LevelUp();
    }

    public void MaxLevelUp()
    {
        // Jumps directly to the maximum, skipping intermediate levels.
        playerUpgradeData.LevelUpTo(playerUpgradeInfo.MaxUpgradeLevel);
    }

    public int GetValueForLevel(int level)
    {
        // The level is clamped to 1..MaxUpgradeLevel before the -1 offset. Example: with max 5,
        // level 0 reads index 0 and level 7 reads index 4.
        return playerUpgradeInfo.UpgradeLevelValues[Mathf.Clamp(level, 1, PlayerUpgradeInfo.MaxUpgradeLevel) - 1];
    }

    public float GetPriceForLevel(int level)
    {
        return playerUpgradeInfo.UpgradeLevelPrices[Mathf.Clamp(level, 1, PlayerUpgradeInfo.MaxUpgradeLevel) - 1];
    }

    public float GetPriceForMaxLevel()
    {
        float sum = 0f;
        // Sums the prices of levels after the current one up to the max. Example: level 2, max 4,
        // prices [10,20,30,40] gives 30 + 40 = 70; at max level the sum is 0.
        for (int i = CurrentUpgradeLevel + 1; i <= PlayerUpgradeInfo.MaxUpgradeLevel; i++)
            sum += GetPriceForLevel(i);
        return sum;
    }
    #endregion

    #region REGION : Internal operators for upgrade initialization.

    public void InitializeInfo()
    {
        // Fresh data starts at level 1; saved levels are applied afterwards by InventoryManager.
        playerUpgradeData = new PlayerUpgradeData();
        // The lists are passed by reference, so the info shares the inspector's list instances
        // until Initialize replaces them.
        playerUpgradeInfo = new PlayerUpgradeInfo(upgradeId, upgradeTitle, upgradeDescription, maxUpgradeLevel,
                                                    upgradeBasePrice, upgradePriceMultiplier, upgradeSymbol,
                                                    upgradeLevelPrices, upgradeLevelValues);
    }

    public void Initialize(PlayerUpgradeInfo info)
    {
        // Copies the values into the existing info object rather than replacing it, so references
        // to PlayerUpgradeInfo stay valid.
        playerUpgradeInfo.Initialize(info);
    }
    #endregion
}
