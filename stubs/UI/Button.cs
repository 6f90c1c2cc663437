// Stand-in for Unity's UnityEngine.UI.Button: holds interactable and the onClick event; a click is
// onClick.Invoke() from the host or a test.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private UnityEvent m_OnClick = new UnityEvent();

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        public UnityEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }
}
