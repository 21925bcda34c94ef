/*
 * A shop tab whose button sits on its background. AddListener forwards clicks to a callback, and
 * Toggle tweens the background's height scale to 1.5 when selected or 1 otherwise over half a
 * second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeShopTab : MonoBehaviour
{
    public Transform background;

    Button tabButton;

    void Awake()
    {
        tabButton = background.GetComponent<Button>();
    }

    public void AddListener(System.Action listener)
    {
        tabButton.onClick.AddListener(()=> {
            listener();
        });
    }

    public void Toggle(bool isToggled)
    {
        float segmentY = isToggled ? 1.5f : 1f;
        background.DOScaleY(segmentY, 0.5f);
    }
}
