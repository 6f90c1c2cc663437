/*
 * Shows the watch-ad reward and a cooldown measured against the saved storeNextWatchADTimeTicks.
 * UpdateLockStatus runs at Start and every frame: once the current time passes that tick it hides
 * the lock image; otherwise it refreshes the countdown text and shows the lock. Click repeats the
 * same time check, so presses during the cooldown are ignored.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DortaTix;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Store/Store WatchAD Button")]
    public class StoreWatchADButton : MonoBehaviour
    {
        [SerializeField] private Text _cashText;
        [SerializeField] private GameObject _lockImage;

        [SerializeField] private Text _timerText;

        private TimeSpan _timeSpan;
        /// <summary>
        /// Starts true, so the first frame past the cooldown hides the lock. SetLock is called only
        /// when this flag changes, so while the button is still locked at start, the lock image
        /// keeps whatever state the scene gave it.
        /// </summary>
        private bool _locked = true;

        private void Start()
        {
            UpdateLockStatus();
        }

        private void Update()
        {
            UpdateLockStatus();
        }

        public void Click()
        {
            if (DateTime.Now.Ticks > Singleton<SavegameManager>.Instance.userData.playerData.storeNextWatchADTimeTicks)
            {
                Singleton<StorePanel>.Instance.WatchADButtonClick();
            }
        }

        public void SetRewardCash(float cash)
        {
            // Floors before formatting, so 1234.9 shows as 1,234.
            _cashText.text = Mathf.FloorToInt(cash).ToString("0,0");
        }

        public void SetTimerText(string text)
        {
            _timerText.text = text;
        }

        public void SetLock(bool locked)
        {
            _lockImage.SetActive(locked);
        }

        private void UpdateLockStatus()
        {
            if (DateTime.Now.Ticks > Singleton<SavegameManager>.Instance.userData.playerData.storeNextWatchADTimeTicks)
            {
                if (_locked)
                {
                    SetLock(false);
                    _locked = false;
                }
            }
            else
            {
                _timeSpan = new TimeSpan(Singleton<SavegameManager>.Instance.userData.playerData.storeNextWatchADTimeTicks - DateTime.Now.Ticks);
                // Shows mm:ss:ff. The minutes are the whole minutes left, so 1h05m shows 65. The
                // last field is the milliseconds divided into 60ths of a second, e.g. 500 ms gives
                // 30.
                SetTimerText(((int)_timeSpan.TotalMinutes).ToString("D2") + ":" + _timeSpan.Seconds.ToString("D2") + ":" + Mathf.FloorToInt(_timeSpan.Milliseconds / 16.666666f).ToString("D2"));
                if (!_locked)
                {
                    SetLock(true);
                    _locked = true;
                }
            }
        }
    }
}
