using UnityEngine;
using UnityEngine.Events;

namespace DortaTix
{
    /// <summary>
    /// A panel shown by OpenDialog and hidden by CloseDialog, which then raises event_OnClose.
    /// </summary>
    [AddComponentMenu("DortaTix/UI/Dialog")]
    public class Dialog : MonoBehaviour
    {
        public UnityEvent event_OnClose = new UnityEvent();

        public void OpenDialog()
        {
            gameObject.SetActive(true);
        }

        public void CloseDialog()
        {
            gameObject.SetActive(false);
            event_OnClose.Invoke();
        }
    }
}
