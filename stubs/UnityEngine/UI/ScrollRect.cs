using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        /// <summary>
        /// Only stored: nothing here moves the content by it, while Unity's ScrollRect keeps
        /// content gliding after a drag when inertia is on.
        /// </summary>
        private Vector2 m_Velocity;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

        private RectTransform ViewRect => m_Viewport != null ? m_Viewport : (RectTransform)transform;

        public Vector2 normalizedPosition
        {
            get { return new Vector2(GetNormalized(0), verticalNormalizedPosition); }
            set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); }
        }

        public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalized(value, 1); } }

        private float GetNormalized(int axis)
        {
            if (m_Content == null)
            {
                return 0f;
            }
            float hidden = m_Content.rect.size[axis] - ViewRect.rect.size[axis];
            if (hidden <= 0f)
            {
                return 0f;
            }
            float pos = m_Content.anchoredPosition[axis];
            return axis == 0 ? Mathf.Clamp01(-pos / hidden) : Mathf.Clamp01(1f - pos / hidden);
        }

        private void SetNormalized(float value, int axis)
        {
            if (m_Content == null)
            {
                return;
            }
            float hidden = Mathf.Max(0f, m_Content.rect.size[axis] - ViewRect.rect.size[axis]);
            Vector2 p = m_Content.anchoredPosition;
            p[axis] = axis == 0 ? -value * hidden : (1f - value) * hidden;
            m_Content.anchoredPosition = p;
            m_OnValueChanged.Invoke(normalizedPosition);
        }

        public void StopMovement() { m_Velocity = Vector2.zero; }

        public virtual void OnBeginDrag(PointerEventData eventData) { }

        /// <summary>
        /// Adds the raw pointer delta with no clamping or elasticity, whichever button drags. Unity
        /// maps the pointer into viewport space and keeps the content within its movement type.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (m_Content == null)
            {
                return;
            }
            Vector2 p = m_Content.anchoredPosition;
            if (m_Horizontal)
            {
                p.x += eventData.delta.x;
            }
            if (m_Vertical)
            {
                p.y += eventData.delta.y;
            }
            m_Content.anchoredPosition = p;
            m_OnValueChanged.Invoke(normalizedPosition);
        }

        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}
