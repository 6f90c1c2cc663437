/*
 * Switches between the HUD and dialog panels. The first two methods keep exactly one panel
 * visible, and passing false shows the other one. The third method shows or hides both together.
 */
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/Running Panel")]
    public class RunningPanel : MonoBehaviour
    {
        [SerializeField]
        private GameObject _hudPanel;
        [SerializeField]
        private GameObject _dialogPanel;

        public void ShowHUDPanel(bool show)
        {
            _hudPanel.SetActive(show);
            _dialogPanel.SetActive(!show);
        }

        public void ShowDialogPanel(bool show)
        {
            _hudPanel.SetActive(!show);
            _dialogPanel.SetActive(show);
        }

        public void ShowHUDAndDialogPanel(bool show)
        {
            _hudPanel.SetActive(show);
            _dialogPanel.SetActive(show);
        }
    }
}
