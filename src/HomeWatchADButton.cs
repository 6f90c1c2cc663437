/*
 * Home screen button that offers cash for watching an ad and stays locked with a countdown until
 * the saved next-allowed time. Start and every Update compare the clock with that tick value,
 * showing the time left and locking the button until it passes. Click repeats the test before
 * asking WatchADForCash to play an ad.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DortaTix;

namespace CommandoX {
    [AddComponentMenu("CommandoX/GUI/Home/Home WatchAD Button")]
    public class HomeWatchADButton : MonoBehaviour {

        [SerializeField] private Button _button;
        [SerializeField] private GameObject _lockObject;
        [SerializeField] private Text _timerText;

        /// <summary>
        /// Reused each frame for the time left between the saved tick value and now.
        /// </summary>
        private TimeSpan _timeSpan;

        // Start is called before the first frame update
        void Start() {
            UpdateLockStatus();
        }

        // Update is called once per frame
        void Update() {
            UpdateLockStatus();
        }

        public void Click() {
            // Same test as UpdateLockStatus; an ad is requested only once the saved time has
            // passed.
            if (DateTime.Now.Ticks > SavegameManager.Instance.userData.playerData.storeNextWatchADTimeTicks) {
                WatchADForCash.Instance.WatchADNow("Home");
            }
        }

        public void SetTimerText(string text) {
            _timerText.text = text;
        }

        public void SetLock(bool locked) {
            // Writes only on a change. The button is interactable when a lock is requested, or not
            // interactable when an unlock is requested, only if the shown state is the opposite
            // one, so both members flip; otherwise each frame does nothing.
            if (_button.interactable == locked) {
                _button.interactable = !locked;
                _lockObject.SetActive(locked);
            }
        }

        private void UpdateLockStatus() {
            // Equal ticks still count as locked; unlocking needs the current time to be strictly
            // past the saved value.
            if (DateTime.Now.Ticks > SavegameManager.Instance.userData.playerData.storeNextWatchADTimeTicks) {
                SetLock(false);
            } else {
                // Only minutes and seconds are shown; the minutes are the whole minutes left, so
                // 1h05m shows "65m:00s".
                _timeSpan = new TimeSpan(SavegameManager.Instance.userData.playerData.storeNextWatchADTimeTicks - DateTime.Now.Ticks);
                SetTimerText(((int)_timeSpan.TotalMinutes).ToString("D2") + "m:" + _timeSpan.Seconds.ToString("D2") + "s");
                SetLock(true);
            }
        }
    }
}
