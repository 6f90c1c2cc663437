// Stand-in for Unity's UnityEngine.UI.VerticalLayoutGroup and GridLayoutGroup: hold their
// padding and spacing; lay nothing out.
namespace UnityEngine.UI
{
    /// <summary>
    /// A null padding is stored as an empty RectOffset, where Unity stores null, and no setter
    /// marks the layout for rebuild.
    /// </summary>
    public class VerticalLayoutGroup : MonoBehaviour
    {
        [SerializeField] private RectOffset m_Padding = new RectOffset();
        [SerializeField] private float m_Spacing;

        public RectOffset padding { get => m_Padding; set => m_Padding = value ?? new RectOffset(); }

        public float spacing { get => m_Spacing; set => m_Spacing = value; }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        [SerializeField] private RectOffset m_Padding = new RectOffset();
        [SerializeField] private Vector2 m_Spacing = Vector2.zero;
        [SerializeField] private int m_ConstraintCount = 2;

        public RectOffset padding { get => m_Padding; set => m_Padding = value ?? new RectOffset(); }

        public Vector2 spacing { get => m_Spacing; set => m_Spacing = value; }

        public int constraintCount { get => m_ConstraintCount; set => m_ConstraintCount = value; }
    }
}
