/*
 * Rebuilds its children as one UpgradeElement per entry in InventoryManager.upgradesInfo every
 * time it is enabled, first destroying the rows from the last build. It answers the shop window's
 * IContentHolder queries.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradesContent : MonoBehaviour, IContentHolder
{
    public GameObject upgradeElementPrefab;
    public bool showHorizontalControls = false;

    List<UpgradeElement> elements;

    void Awake()
    {
        // Created in Awake, which runs before the first OnEnable, so ClearContent and the build
        // loop always have a list.
        elements = new List<UpgradeElement>();
    }

    void OnEnable ()
    {
        ClearContent();

        List<PlayerUpgrade> upgrades = InventoryManager.instance.upgradesInfo;

        for (int i = 0; i < upgrades.Count; i++)
        {
            GameObject upgradeElementObject = Instantiate(upgradeElementPrefab, Vector3.zero, Quaternion.identity);
            UpgradeElement element = upgradeElementObject.GetComponent<UpgradeElement>();
            elements.Add(element);
            element.Initialize(upgrades[i]);
            upgradeElementObject.transform.SetParent(this.transform);
            upgradeElementObject.transform.localScale = Vector3.one;
        }
    }

    void ClearContent()
    {
        if(elements != null && elements.Count > 0)
        {
            for (int i = 0; i < elements.Count; i++)
            {
                Destroy(elements[i].gameObject);
            }

            // Destroy takes effect at the end of the frame, but the list is emptied now so the
            // count reflects only new rows.
            elements.Clear();
        }
    }

    public int GetItemsCount()
    {
        return elements.Count;
    }

    public bool IsShowHorizontalControlls()
    {
        return showHorizontalControls;
    }
}
