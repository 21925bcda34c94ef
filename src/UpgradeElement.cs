/*
 * One row of the upgrades shop: it shows an upgrade's title, current value, next-level and
 * max-level prices and a segment bar, and raises static events when either buy button is pressed.
 * Initialize builds the row without animation; UpdateElementUI refreshes the texts and animates
 * newly reached bar segments.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeElement : MonoBehaviour
{
    public Text upgradeTitle;
    public Text currentUpgradeValue;
    public Text upgradeTypeSymbol;

    public Text buttonPriceLabel, maxButtonPriceLabel;
    public Button levelUpButton, maxLevelUpButton;

    public Image fullyUpgradedImage;

    public delegate void OnUpgradeLevelUp(string upgradeId, UpgradeElement element);
    /// <summary>
    /// Events pass the upgrade id and this row so a handler can refresh it through UpdateElementUI.
    /// </summary>
    public static event OnUpgradeLevelUp OnUpgradeLevelUpEvent;
    public static event OnUpgradeLevelUp OnUnlockMaxLevelEvent;

    public UpgradeBar upgradeBar;

    string upgradeId;

    void Awake ()
    {
        levelUpButton.onClick.AddListener(OnLevelUpButtonClicked);
        maxLevelUpButton.onClick.AddListener(OnMaxLevelUpButtonClicked);
    }

    public void Initialize(PlayerUpgrade upgradeObject)
    {
        upgradeId = upgradeObject.UpgradeId;
        upgradeTitle.text = upgradeObject.UpgradeTitle;
        currentUpgradeValue.text = "+" + upgradeObject.GetValueForLevel(upgradeObject.CurrentUpgradeLevel);
        upgradeTypeSymbol.text = upgradeObject.UpgradeSymbol;

        // The level-up label shows the price of CurrentUpgradeLevel + 1, for example the level 3
        // price at level 2.
        buttonPriceLabel.text = upgradeObject.GetPriceForLevel(upgradeObject.CurrentUpgradeLevel + 1).ToString();
        maxButtonPriceLabel.text = upgradeObject.GetPriceForMaxLevel().ToString();

        upgradeBar.Initialize(upgradeObject);

        // The fully upgraded image is only switched on here and in UpdateElementUI, never off.
        if (upgradeObject.IsMaxLevel)
        {
            fullyUpgradedImage.gameObject.SetActive(true);
        }
    }

    public void UpdateElementUI(PlayerUpgrade upgradeObject)
    {
        currentUpgradeValue.text = "+" + upgradeObject.ValueForCurrentLevel;

        // FillBarSegments, unlike Initialize, fades in segments that become lit.
        upgradeBar.FillBarSegments(upgradeObject);

        buttonPriceLabel.text = upgradeObject.GetPriceForLevel(upgradeObject.CurrentUpgradeLevel + 1).ToString();
        maxButtonPriceLabel.text = upgradeObject.GetPriceForMaxLevel().ToString();

        if (upgradeObject.IsMaxLevel)
        {
            fullyUpgradedImage.gameObject.SetActive(true);
        }
    }

    void OnLevelUpButtonClicked()
    {
        if(OnUpgradeLevelUpEvent != null)
        {
            OnUpgradeLevelUpEvent(upgradeId, this);
        }
    }

    void OnMaxLevelUpButtonClicked()
    {
        if (OnUnlockMaxLevelEvent != null)
        {
            OnUnlockMaxLevelEvent(upgradeId, this);
        }
    }
}
