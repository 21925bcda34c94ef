/*
 * Fills its own transform with one ItemElement per entry in InventoryManager.itemsInfo, rebuilding
 * the list each time it is enabled. It reports the row count, and whether paging controls should
 * show, to the shop window through IContentHolder.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemsContent : MonoBehaviour, IContentHolder
{
    public GameObject itemElementPrefab;
    public bool showHorizontalControls = false;

    List<ItemElement> elements;

    void Awake()
    {
        elements = new List<ItemElement>();
    }

    void OnEnable()
    {
        ClearContent();

        List<InventoryItem> items = InventoryManager.instance.itemsInfo;

        for (int i = 0; i < items.Count; i++)
        {
            // Each row is initialized before being parented, then its local scale is reset to one
            // because SetParent keeps the world scale.
            GameObject itemElementObject = Instantiate(itemElementPrefab, Vector3.zero, Quaternion.identity);
            ItemElement element = itemElementObject.GetComponent<ItemElement>();
            elements.Add(element);
            element.Initialize(items[i]);
            itemElementObject.transform.SetParent(this.transform);
            itemElementObject.transform.localScale = Vector3.one;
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
