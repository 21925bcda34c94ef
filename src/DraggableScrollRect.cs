/*
 * A ScrollRect whose drag handling can be switched off through a public flag. When the flag is
 * set, begin, drag and end callbacks return before reaching the base class.
 */
using UnityEngine;
using UnityEngine.UI;


public class DraggableScrollRect : ScrollRect
{
    public bool disableDragging;

    public override void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // The flag is checked on each callback, so setting it mid-drag also skips the matching
        // OnEndDrag.
        if (disableDragging) return;
        base.OnBeginDrag(eventData);
    }

    public override void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (disableDragging) return;
        base.OnDrag(eventData);
    }

    public override void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (disableDragging) return;
        base.OnEndDrag(eventData);
    }
}
