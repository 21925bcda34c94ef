/*
 * Persisted per-upgrade progress: an id and a current level, serialized by Newtonsoft through the
 * private fields, while the public getters are ignored so each value appears once in the JSON.
 */
using Newtonsoft.Json;

public class PlayerUpgradeData
{
    [JsonProperty]
    private string upgradeId;
    [JsonProperty]
    private int currentUpgradeLevel;

    /// <summary>
    /// Default initializer.
    /// </summary>
    [JsonConstructor]
    public PlayerUpgradeData()
    {
        upgradeId = string.Empty;
        // Level 1 is the starting level, matching the lowest index GetValueForLevel allows.
        currentUpgradeLevel = 1;
    }

    /// <summary>
    /// Inter-initializer.
    /// </summary>
    public PlayerUpgradeData(string id, PlayerUpgradeData data)
    {
        this.upgradeId = id;
        this.currentUpgradeLevel = data.currentUpgradeLevel;
    }

    #region  REGION : Native upgrade tracker.

    [JsonIgnore]
    public string UpgradeId { get { return upgradeId; } }
    [JsonIgnore]
    public int CurrentUpgradeLevel { get { return currentUpgradeLevel; } }

    #endregion

    #region  REGION : Native upgrade callers.

    public void LevelUp()
    {
        currentUpgradeLevel++;
    }

    public void LevelUpTo(int level)
    {
        // Sets the level directly with no range check.
        currentUpgradeLevel = level;
    }

    public void Initialize(PlayerUpgradeData data)
    {
        // Copies only the level; this object's id stays as it was.
        currentUpgradeLevel = data.CurrentUpgradeLevel;
    }

    #endregion
}
