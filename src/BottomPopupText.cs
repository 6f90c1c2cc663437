using System;
using UnityEngine;
using UnityEngine.UI;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/Bottom Popup Text")]
    public class BottomPopupText : MonoBehaviour
    {
        [SerializeField] private Image _panel;
        [SerializeField] private Text _text;

        /// <summary>
        /// Held only until the next HidePopup; a second ShowPopup before hiding replaces the
        /// earlier callback, which then never runs.
        /// </summary>
        private Action _hideCallback;

        public bool IsVisible
        {
            get { return gameObject.activeSelf; }
        }

        public void ShowPopup(string text, bool blockRaycast = true, Action hideCallback = null)
        {
            _hideCallback = hideCallback;
            
            _text.text = text;
            _panel.raycastTarget = blockRaycast;
            gameObject.SetActive(true);
        }

        public void HidePopup()
        {
            gameObject.SetActive(false);

            // The callback is cleared before running so a repeated HidePopup does not invoke it
            // twice, and a popup it shows keeps its own callback.
            if (_hideCallback != null)
            {
                Action hideCallback = _hideCallback;
                _hideCallback = null;
                hideCallback();
            }
        }
    }
}
