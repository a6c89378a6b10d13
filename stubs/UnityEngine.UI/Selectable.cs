// Stands in for UnityEngine.UI's Selectable, Button and ScrollRect: a button calls its onClick on a
// pointer click while interactable; a scroll rect moves its content by drags.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>
        /// Unity also returns false when a parent CanvasGroup has interactable turned off; this
        /// stub looks only at its own flag.
        /// </summary>
        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick ?? (m_OnClick = new ButtonClickedEvent()); }
            set { m_OnClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
            {
                return;
            }
            onClick.Invoke();
        }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public MovementType movementType = MovementType.Elastic;
        public Vector2 velocity { get; set; }

        private bool m_Dragging;

        private RectTransform ViewRect
        {
            get { return viewport != null ? viewport : transform as RectTransform; }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            m_Dragging = IsActive() && content != null;
            velocity = Vector2.zero;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging)
            {
                return;
            }
            Vector2 d = eventData.delta;
            if (!horizontal)
            {
                d.x = 0;
            }
            if (!vertical)
            {
                d.y = 0;
            }
            // Unity places content from the pointer's local position relative to where the drag
            // began and damps Elastic overshoot while dragging; this stub adds the raw screen
            // delta.
            content.anchoredPosition += d;
            if (movementType == MovementType.Clamped)
            {
                content.anchoredPosition += Offset();
            }
        }

        // Elastic content springs back inside the view on release (at once: no inertia here).
        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (m_Dragging && movementType == MovementType.Elastic)
            {
                content.anchoredPosition += Offset();
            }
            m_Dragging = false;
        }

        // How far the content must move so it covers the view (or, when smaller, stays inside it).
        private Vector2 Offset()
        {
            Rect v = Bounds(ViewRect), c = Bounds(content);
            return new Vector2(horizontal ? AxisOffset(v.xMin, v.xMax, c.xMin, c.xMax, false) : 0f,
                vertical ? AxisOffset(v.yMin, v.yMax, c.yMin, c.yMax, true) : 0f);
        }

        private static float AxisOffset(float vMin, float vMax, float cMin, float cMax, bool top)
        {
            if (cMax - cMin < vMax - vMin)
            {
                // smaller content keeps to the view's top (vertical) or left (horizontal) edge
                return top ? vMax - cMax : vMin - cMin;
            }
            if (cMin > vMin)
            {
                return vMin - cMin;
            }
            if (cMax < vMax)
            {
                return vMax - cMax;
            }
            return 0f;
        }

        // A rect's bounds in this scroll rect's local space.
        private Rect Bounds(RectTransform rt)
        {
            Vector3[] w = new Vector3[4];
            rt.GetWorldCorners(w);
            Vector3 a = transform.InverseTransformPoint(w[0]), b = transform.InverseTransformPoint(w[2]);
            return Rect.MinMaxRect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
        }
    }
}
