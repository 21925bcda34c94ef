/*
 * Pages a horizontal ScrollRect one element at a time with previous and next buttons and shows a
 * current/total page label. SetScrollListItemsCount fixes the step between pages. Each button
 * press tweens the normalized position by that step, and the page number changes only when the
 * tween completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HorizontalViewControlls : MonoBehaviour
{
    public Button previousButton, nextButton;
    public Text pageCounter;
    public ScrollRect scrollRect;

    int currentPage = 1, listItemsCount;
    float elementsOffset;
    /// <summary>
    /// Set while a tween runs, so further presses are ignored until it completes.
    /// </summary>
    bool isScrolling;

    void Awake()
    {
        previousButton.onClick.AddListener(() => { GoToPreviousElement(); });
        nextButton.onClick.AddListener(() => { GoToNextElement(); });

        scrollRect.horizontalNormalizedPosition = 0;
    }

    void OnEnable ()
    {
        scrollRect.horizontalNormalizedPosition = 0;
        currentPage = 1;
        UpdatePageCounter(0);
    }

    void GoToPreviousElement()
    {
        if (isScrolling || currentPage <= 1)
            return;

        float newPosition = scrollRect.horizontalNormalizedPosition - elementsOffset;
        ScrollToPosition(newPosition, -1);
    }

    void GoToNextElement()
    {
        if (isScrolling || currentPage >= listItemsCount)
            return;

        float newPosition = scrollRect.horizontalNormalizedPosition + elementsOffset;
        ScrollToPosition(newPosition, 1);        
    }

    public void SetScrollListItemsCount(int itemsCount)
    {
        listItemsCount = itemsCount;
        // Step in normalized position between neighbouring pages: with 5 items it is 1/4 = 0.25,
        // so page 3 sits at 0.5.
        elementsOffset = 1f / (itemsCount - 1);
        scrollRect.horizontalNormalizedPosition = 0;
        currentPage = 1;
        UpdatePageCounter(0);
    }

    void ScrollToPosition(float endPosition, int direction)
    {
        isScrolling = true;

        // SetUpdate(true) makes the 0.3 s tween ignore Time.timeScale.
        DOTween.To(() => scrollRect.horizontalNormalizedPosition,
            x => scrollRect.horizontalNormalizedPosition = x, endPosition, 0.3f).
            SetEase(Ease.InQuad).SetUpdate(true).
            OnComplete(() => {
                UpdatePageCounter(direction);
                isScrolling = false;
            });
    }

    void UpdatePageCounter(int updateValue)
    {
        // Clamped to 1..listItemsCount, so a call with 0 only refreshes the label.
        currentPage = Mathf.Clamp(currentPage + updateValue, 1, listItemsCount);
        pageCounter.text = currentPage + "/" + listItemsCount;
    }
}
