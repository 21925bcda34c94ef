/*
 * Component that turns its inspector fields into an InventoryItemInfo in Awake and answers
 * property and parameter queries from it. Parameters are entered as three parallel lists and
 * merged into two dictionaries keyed by parameter id. Initialize can later swap in another item's
 * data.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryItem : MonoBehaviour
{
    [SerializeField] private string itemId;
    [SerializeField] private string itemName;
    [SerializeField] private float itemPrice;
    [SerializeField] private InventoryItemInfo.ItemPriceType priceType;
    [SerializeField] private InventoryItemInfo.ItemType type;

    [SerializeField] private List<string> itemParameterKeys;
    [SerializeField] private List<float> itemParameterValues;
    [SerializeField] private List<float> itemParameterMaxValues;

    [SerializeField] private bool isOwnedByDefault;
    [SerializeField] private Sprite itemPreview;

    private InventoryItemInfo itemData;

    public Sprite ItemPreview => itemPreview;
    public InventoryItemInfo ItemData => itemData;
    public string ItemId => itemData.ItemId;
    public string ItemName => itemData.ItemName;
    public InventoryItemInfo.ItemType Type => itemData.Type;
    public InventoryItemInfo.ItemPriceType PriceType => itemData.ItemCurrencyType;
    public float ItemPrice => itemData.ItemPrice;
    public bool IsItemOwnedByDefault => itemData.OwnedByDefault;

    void Awake()
    {
        InitializeInfo();
    }

    /// <summary>
    /// Throws KeyNotFoundException for an id that is not one of the item's parameter keys.
    /// </summary>
    public float GetValueForParameter(string parameterId)
    {
        return itemData.ItemParameters[parameterId];
    }

    public float GetMaxValueForParameter(string parameterId)
    {
        return itemData.ItemParametersMax[parameterId];
    }

    public void Initialize(InventoryItemInfo data)
    {
        // Copies scalar fields into a new info, but the parameter dictionaries stay shared with
        // data.
        itemData = new InventoryItemInfo(data);
    }

    public void InitializeInfo()
    {
        Dictionary<string, float> tempParameters = new Dictionary<string, float>();
        Dictionary<string, float> tempParametersMax = new Dictionary<string, float>();

        // Lists are paired by index: key i takes value i and max i. The value and max lists
        // therefore need at least as many entries as the keys. A repeated key makes Add throw.
        for( int i = 0; i < itemParameterKeys.Count; i++ )
        {
            tempParameters.Add( itemParameterKeys[i], itemParameterValues[i] );
            tempParametersMax.Add( itemParameterKeys[i], itemParameterMaxValues[i] );
        }

        Initialize( new InventoryItemInfo( itemId, itemName, priceType, itemPrice, type, tempParameters, tempParametersMax, isOwnedByDefault ) );
    }
}
