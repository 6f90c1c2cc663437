// Stand-in for Unity's UnityEngine.UI.Text: holds its values, draws nothing.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;

        public string text { get => m_Text; set => m_Text = value; }

        public TextAnchor alignment { get => m_Alignment; set => m_Alignment = value; }
    }
}
