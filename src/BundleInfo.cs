/*
 * Plain bundle id and value pair: Newtonsoft.Json reads and writes the private fields, while the
 * JsonIgnore properties give code read-only access.
 */
using UnityEngine;
using Newtonsoft.Json;

public class BundleInfo
{
    [JsonProperty] private string bundleId;
    [JsonProperty] private float bundleValue;

    public BundleInfo(string newBundleId, float newBundleValue)
    {
        bundleId = newBundleId;
        bundleValue = newBundleValue;
    }

    public BundleInfo()
    {
        bundleId = string.Empty;
        bundleValue = 0;
    }

    [JsonIgnore]
    public string BundleId => bundleId;
    [JsonIgnore]
    public float BundleValue => bundleValue;
}
