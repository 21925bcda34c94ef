/*
 * Component holding a BundleInfo, built in Awake from its inspector id and value, or replaced
 * through Initialize with a new object carrying another info's values.
 */
using System;
using UnityEngine;

public class Bundle : MonoBehaviour
{
    [SerializeField] private String bundleId;
    [SerializeField] private float bundleValue;

    private BundleInfo bundleInfo;

    public BundleInfo BundleInfo => bundleInfo;
    /// <summary>
    /// Reads through bundleInfo, so it is valid only after Awake or Initialize has run.
    /// </summary>
    public string BundleId => bundleInfo.BundleId;
    public float BundleValue => bundleInfo.BundleValue;

    void Awake()
    {
        InitializeInfo();
    }

    public void InitializeInfo()
    {
        bundleInfo = new BundleInfo(bundleId, bundleValue);
    }

    public void Initialize(BundleInfo info)
    {
        bundleInfo = new BundleInfo(info.BundleId, info.BundleValue);
    }
}
