/*
 * Shows the store's new icon while the saved active combo id is zero or more. It refreshes on
 * start and on each combo change event from the combo manager.
 */
using DortaTix;
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Home/Store NewIcon")]
    public class StoreNewIcon : MonoBehaviour
    {
        [SerializeField] private GameObject _icon;     

        private void Awake()
        {
            // The listener is added in Awake and removed in OnDestroy, so the event does not call
            // a destroyed icon.
            Singleton<ComboManager>.Instance.event_OnComboChange.AddListener(UpdateNewIconStatus);
        }

        private void Start()
        {
            // Refreshed each time the scene loads, so the icon matches the combo on offer.
            UpdateNewIconStatus();
        }

        private void OnDestroy()
        {
            // Skips removal when the combo manager instance no longer exists.
            if (Singleton<ComboManager>.Instance)
            {
                Singleton<ComboManager>.Instance.event_OnComboChange.RemoveListener(UpdateNewIconStatus);
            }
        }

        public void UpdateNewIconStatus()
        {
            // A negative id hides the icon.
            if (Singleton<SavegameManager>.Instance.userData.playerData.activeComboId >= 0)
            {
                ShowNewIcon(true);
            }
            else
            {
                ShowNewIcon(false);
            }
        }

        public void ShowNewIcon(bool show = true)
        {
            _icon.SetActive(show);
        }
    }
}
