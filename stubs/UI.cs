// Stand-in for Unity UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): the fields
// that the scripts set and read; CrossFadeAlpha fades the canvas renderer's alpha, not color.a, as in
// Unity; a drag moves the scroll position.
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var listener in listeners.ToList()) listener();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
    }
}

namespace UnityEngine
{
    /// <summary>
    /// The alpha that a Graphic is drawn with on top of color.a.
    /// </summary>
    public class CanvasRenderer
    {
        internal float alpha = 1;

        public float GetAlpha() => alpha;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public CanvasRenderer canvasRenderer { get; private set; } = new CanvasRenderer();

        /// <summary>
        /// Fades the canvas renderer's alpha to alpha over the duration; 0 sets it at once.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (duration <= 0) canvasRenderer.alpha = alpha;
            else DOTween.To(() => canvasRenderer.alpha, value => canvasRenderer.alpha = value, alpha, duration).SetEase(Ease.Linear).SetUpdate(ignoreTimeScale);
        }
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Selectable
    {
        float current;
        public float maxValue = 1;

        public float value
        {
            get => current;
            set => current = Mathf.Clamp(value, 0, maxValue);
        }
    }

    /// <summary>
    /// A drag moves the normalized position by delta / 1000 along each axis that the rect allows.
    /// </summary>
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public bool horizontal = true, vertical = true;
        public float horizontalNormalizedPosition, verticalNormalizedPosition;

        bool dragging;

        public virtual void OnBeginDrag(PointerEventData eventData) => dragging = true;

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!dragging) return;
            if (horizontal) horizontalNormalizedPosition = Mathf.Clamp(horizontalNormalizedPosition + eventData.delta.x / 1000, 0, 1);
            if (vertical) verticalNormalizedPosition = Mathf.Clamp(verticalNormalizedPosition + eventData.delta.y / 1000, 0, 1);
        }

        public virtual void OnEndDrag(PointerEventData eventData) => dragging = false;
    }
}
