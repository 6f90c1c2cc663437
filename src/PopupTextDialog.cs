using System;
using UnityEngine;
using DortaTix;
using UnityEngine.UI;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/Popup Text Dialog")]
    public class PopupTextDialog : MonoBehaviour
    {
        [SerializeField]
        private Dialog _dialog;
        [SerializeField]
        private Text _titleText;
        [SerializeField]
        private Text _contentText;

        private Action _onDialogClose;

        public Dialog Dialog { get { return _dialog; } }

        /// <summary>
        /// A second call before the dialog closes replaces the pending callback.
        /// </summary>
        public void ShowDialog(string title, string content, Action onDialogClose = null)
        {
            _titleText.text = title;
            _contentText.text = content;
            _onDialogClose = onDialogClose;

            // Listens only while the dialog is open, and OnDialogClose removes the listener again.
            Dialog.event_OnClose.AddListener(OnDialogClose);
            Dialog.OpenDialog();
        }

        private void OnDialogClose()
        {
            // The listener is removed and the callback cleared before it runs, so it runs at most
            // once per ShowDialog, and a dialog it shows keeps its own listener and callback.
            Dialog.event_OnClose.RemoveListener(OnDialogClose);
            if (_onDialogClose != null)
            {
                Action onDialogClose = _onDialogClose;
                _onDialogClose = null;
                onDialogClose();
            }
        }
    }
}
