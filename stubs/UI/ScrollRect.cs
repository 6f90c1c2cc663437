// Stand-in for Unity's UnityEngine.UI.ScrollRect: holds its scroll position (0..1 each way,
// vertical 1 is the top); nothing scrolls by itself.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        [SerializeField] private float m_HorizontalNormalizedPosition;
        [SerializeField] private float m_VerticalNormalizedPosition = 1f;

        public float horizontalNormalizedPosition
        {
            get => m_HorizontalNormalizedPosition;
            set => m_HorizontalNormalizedPosition = value;
        }

        public float verticalNormalizedPosition
        {
            get => m_VerticalNormalizedPosition;
            set => m_VerticalNormalizedPosition = value;
        }

        public Vector2 normalizedPosition
        {
            get => new Vector2(m_HorizontalNormalizedPosition, m_VerticalNormalizedPosition);
            set
            {
                m_HorizontalNormalizedPosition = value.x;
                m_VerticalNormalizedPosition = value.y;
            }
        }
    }
}
