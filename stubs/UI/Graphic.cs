// Stand-in for Unity's UnityEngine.UI.Graphic: the colour and raycast flag of a UI element; draws nothing.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        public Color color { get => m_Color; set => m_Color = value; }

        public bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }

        public RectTransform rectTransform => transform as RectTransform;
    }
}
