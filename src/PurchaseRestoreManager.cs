/*
 * Persists across scene loads. On the first completed purchase of any product, it saves the
 * AdsRemoved preference as 1, unsubscribes and destroys itself.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using DG.Tweening;

public class PurchaseRestoreManager : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);

        InAppPurchaseManager.OnPurchaseCompletedEvent += InAppPurchaseManager_OnPurchaseCompletedEvent;
    }

    void InAppPurchaseManager_OnPurchaseCompletedEvent(Product product)
    {
        PlayerPrefs.SetInt("AdsRemoved", 1);
        PlayerPrefs.Save();

        InAppPurchaseManager.OnPurchaseCompletedEvent -= InAppPurchaseManager_OnPurchaseCompletedEvent;

        Destroy(this.gameObject);
    }
}
