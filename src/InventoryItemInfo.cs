/*
 * Serializable description of an inventory item: id, name, price and whether it costs in-game
 * currency or is paid, consumable kind, parameter values with their maxima, and default ownership.
 * Newtonsoft.Json writes and reads the private JsonProperty fields and builds instances through
 * the empty constructor. The public read-only properties carry JsonIgnore so each value appears
 * only once in the JSON.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

[System.Serializable]
public class InventoryItemInfo
{
    public enum ItemPriceType
    {
        InGameCurrency,
        Paid
    }

    public enum ItemType
    {
        Consumable,
        NonConsumable
    }

    [JsonProperty] private string itemId;
    [JsonProperty] private string itemName;
    [JsonProperty] private ItemPriceType itemCurrencyType;
    [JsonProperty] private float itemPrice;
    [JsonProperty] private ItemType itemType;
    [JsonProperty] private Dictionary<string, float> itemParameters;
    [JsonProperty] private Dictionary<string, float> itemParametersMax;
    [JsonProperty] private bool ownedByDefault;

    /// <summary>
    /// Scalars are copied, but both dictionaries are assigned by reference, so this object and data
    /// share the same parameter maps.
    /// </summary>
    public InventoryItemInfo(InventoryItemInfo data)
    {
        itemId = data.ItemId;
        itemName = data.ItemName;
        itemCurrencyType = data.ItemCurrencyType;
        itemPrice = data.ItemPrice;
        itemType = data.Type;
        itemParameters = data.ItemParameters;
        itemParametersMax = data.ItemParametersMax;
        ownedByDefault = data.OwnedByDefault;
    }

    /// <summary>
    /// Keeps the given dictionaries as they are, without copying them.
    /// </summary>
    public InventoryItemInfo(string id, string name, ItemPriceType currencyType, float price, ItemType type, Dictionary<string, float> parameters, Dictionary<string, float> parametersMax, bool isOwnedByDefault)
    {
        itemId = id;
        itemName = name;
        itemCurrencyType = currencyType;
        itemPrice = price;
        itemType = type;
        itemParameters = parameters;
        itemParametersMax = parametersMax;
        ownedByDefault = isOwnedByDefault;
    }

    /// <summary>
    /// Json.NET uses this constructor, so fields hold defaults until the JsonProperty values are
    /// filled in.
    /// </summary>
    [JsonConstructor]
    public InventoryItemInfo()
    {

    }

    [JsonIgnore]
    public string ItemId
    {
        get { return itemId; }
    }

    [JsonIgnore]
    public string ItemName
    {
        get { return itemName; }
    }

    [JsonIgnore]
    public ItemPriceType ItemCurrencyType
    {
        get { return itemCurrencyType; }
    }

    [JsonIgnore]
    public float ItemPrice
    {
        get { return itemPrice; }
    }

    [JsonIgnore]
    public ItemType Type
    {
        get { return itemType; }
    }

    [JsonIgnore]
    public Dictionary<string, float> ItemParameters
    {
        get { return itemParameters; }
    }

    [JsonIgnore]
    public Dictionary<string, float> ItemParametersMax
    {
        get { return itemParametersMax; }
    }

    [JsonIgnore]
    public bool OwnedByDefault
    {
        get { return ownedByDefault; }
    }
}
