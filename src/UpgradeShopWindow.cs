/*
 * Tabbed shop window whose tabs, content panels and orientations are parallel lists indexed by
 * ShopTab value. Enabling and disabling it raise static open and close events, and while it is
 * open a not-enough-currency notice switches it to the Bundles tab. ActivateContent shows one
 * panel, points the scroll rect at it, and sets scrolling axes and paging controls from the
 * panel's orientation and IContentHolder.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeShopWindow : MonoBehaviour
{
    public delegate void OnUpgradeShopOpen();
    public static event OnUpgradeShopOpen OnUpgradeShopOpenEvent;

    public delegate void OnUpgradeShopClose();
    public static event OnUpgradeShopClose OnUpgradeShopCloseEvent;

    public enum ContentOrientation { Horizontal, Vertical}

    public enum ShopTab { Upgrades, Items, Bundles}

    public List<UpgradeShopTab> windowTabs;
    public List<GameObject> windowContents;
    public List<ContentOrientation> windowContentOrientations;
    public HorizontalViewControlls horizontalViewControls;
    public DraggableScrollRect scrollRect;

    public Button closeButton;

    void OnEnable()
    {
        InventoryManager.OnCurrencyNotEnoughtEvent += InventoryManager_OnCurrencyNotEnought;

        if(OnUpgradeShopOpenEvent != null)
        {
            OnUpgradeShopOpenEvent();
        }
    }

    void OnDisable()
    {
        InventoryManager.OnCurrencyNotEnoughtEvent -= InventoryManager_OnCurrencyNotEnought;

        if (OnUpgradeShopCloseEvent != null)
        {
            OnUpgradeShopCloseEvent();
        }
    }

    void Start ()
    {
        for (int i = 0; i < windowTabs.Count; i++)
        {
            // The loop variable is copied so each tab's lambda keeps its own index instead of the
            // final value of i.
            int index = i;

            windowTabs[i].AddListener(() => {
                // Tab position maps straight to the enum: tab 0 opens Upgrades, 1 Items, 2
                // Bundles.
                ActivateContent((ShopTab)index);
            });
        }

        closeButton.onClick.AddListener(() => {
            gameObject.SetActive(false);
        });
    }

    public void ActivateContent(ShopTab tabToOpen)
    {
        // All panels and tab highlights are reset first, so exactly one panel ends up shown.
        for (int i = 0; i < windowContents.Count; i++)
        {
            windowContents[i].gameObject.SetActive(false);
            windowTabs[i].Toggle(false);
        }

        int contentIndex = (int)tabToOpen;

        // Enabling the panel runs its OnEnable, so a content list is rebuilt before its item count
        // is read below.
        windowContents[contentIndex].gameObject.SetActive(true);
        windowTabs[contentIndex].Toggle(true);

        scrollRect.content = windowContents[contentIndex].GetComponent<RectTransform>();

        bool upgradeContentHorizontal = windowContentOrientations[contentIndex] == ContentOrientation.Horizontal;
        bool upgradeContentVertical = windowContentOrientations[contentIndex] == ContentOrientation.Vertical;
        IContentHolder holder = windowContents[contentIndex].GetComponent<IContentHolder>();

        bool showControlls = holder != null ? holder.IsShowHorizontalControlls() : false;

        scrollRect.vertical = upgradeContentVertical;
        scrollRect.horizontal = upgradeContentHorizontal;
        // Horizontal content sets disableDragging on the scroll rect; vertical content clears it.
        scrollRect.disableDragging = upgradeContentHorizontal;

        horizontalViewControls.gameObject.SetActive(upgradeContentHorizontal && showControlls);

        if(upgradeContentHorizontal)
        {
            if(showControlls)
            {
                horizontalViewControls.SetScrollListItemsCount(holder.GetItemsCount());
            }
        }
    }

    void InventoryManager_OnCurrencyNotEnought(int neededCurrency)
    {
        ActivateContent(ShopTab.Bundles);
    }
}
