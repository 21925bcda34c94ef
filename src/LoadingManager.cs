using System.Collections;
using UnityEngine;

/// <summary>
/// The loading scene: waits for purchasing, loads the inventory, then opens the next scene.
/// </summary>
public class LoadingManager : MonoBehaviour
{
    public string nextScene;

    IEnumerator Start()
    {
        while (!InAppPurchaseManager.IsInitialized())
            yield return null;

        yield return InventoryManager.instance.Init();

        Application.LoadLevel(nextScene);
    }
}
