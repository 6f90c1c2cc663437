using DortaTix;
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Home/Store NewIcon")]
    public class StoreNewIcon : MonoBehaviour
    {
        [SerializeField] private GameObject _icon;     
        /// <summary>
        /// Static, so it survives scene reloads: the icon is refreshed in Start only for the first
        /// instance created in the process; later instances rely on the combo-change event alone.
        /// </summary>
        private static bool firstLoad = true;

        private void Awake()
        {
            // Subscribed in Awake so a combo change before Start still updates the icon.
            Singleton<ComboManager>.Instance.event_OnComboChange.AddListener(UpdateNewIconStatus);
        }

        private void Start()
        {
            if (firstLoad)
            {
                UpdateNewIconStatus();
                firstLoad = false;
            }
        }

        private void OnDestroy()
        {
            // The manager may already be destroyed during scene teardown or quit, so it is checked
            // before unsubscribing.
            if (Singleton<ComboManager>.Instance)
            {
                Singleton<ComboManager>.Instance.event_OnComboChange.RemoveListener(UpdateNewIconStatus);
            }
        }

        public void UpdateNewIconStatus()
        {
            // A negative activeComboId means no active combo; zero or above shows the marker.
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
