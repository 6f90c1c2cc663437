// Stand-in for Unity's UnityEngine.UI.ScrollRect: its scroll position (0..1 each way, vertical 1 is
// the top) follows its content's place in the viewport, as Unity's does; without a content it
// only holds the position set. Nothing is dragged or drawn.
namespace UnityEngine.UI
{
    /// <summary>
    /// Reads and sets the scroll position from the content's bounds. Unlike Unity, a set always
    /// shifts the content, where Unity skips shifts of 0.01 or less and zeroes that axis's scroll
    /// velocity, and no layout rebuild is forced before the bounds are read.
    /// </summary>
    public class ScrollRect : MonoBehaviour
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private float m_HorizontalNormalizedPosition;
        [SerializeField] private float m_VerticalNormalizedPosition = 1f;

        public RectTransform content { get => m_Content; set => m_Content = value; }

        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }

        public float horizontalNormalizedPosition
        {
            get => m_Content == null ? m_HorizontalNormalizedPosition : GetNormalizedPosition(0);
            set => SetNormalizedPosition(m_HorizontalNormalizedPosition = value, 0);
        }

        public float verticalNormalizedPosition
        {
            get => m_Content == null ? m_VerticalNormalizedPosition : GetNormalizedPosition(1);
            set => SetNormalizedPosition(m_VerticalNormalizedPosition = value, 1);
        }

        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set
            {
                horizontalNormalizedPosition = value.x;
                verticalNormalizedPosition = value.y;
            }
        }

        // The content's and the view's bounds along an axis, in the view's space.
        private void GetBounds(int axis, out float contentMin, out float contentSize, out float viewMin, out float viewSize)
        {
            RectTransform view = m_Viewport != null ? m_Viewport : (RectTransform)transform;
            Rect rect = m_Content.rect;
            float min = Axis(view.InverseTransformPoint(m_Content.TransformPoint(new Vector3(rect.x, rect.y, 0f))), axis);
            float max = Axis(view.InverseTransformPoint(m_Content.TransformPoint(new Vector3(rect.x + rect.width, rect.y + rect.height, 0f))), axis);
            contentMin = System.Math.Min(min, max);
            contentSize = System.Math.Abs(max - min);
            viewMin = axis == 0 ? view.rect.x : view.rect.y;
            viewSize = axis == 0 ? view.rect.width : view.rect.height;
        }

        private static float Axis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : v.y;
        }

        private float GetNormalizedPosition(int axis)
        {
            GetBounds(axis, out float contentMin, out float contentSize, out float viewMin, out float viewSize);
            if (contentSize <= viewSize)
            {
                return viewMin > contentMin ? 1f : 0f;
            }
            return (viewMin - contentMin) / (contentSize - viewSize);
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null)
            {
                return;
            }
            GetBounds(axis, out float contentMin, out float contentSize, out float viewMin, out float viewSize);
            float shift = viewMin - value * (contentSize - viewSize) - contentMin;
            m_Content.anchoredPosition += axis == 0 ? new Vector2(shift, 0f) : new Vector2(0f, shift);
        }
    }
}
