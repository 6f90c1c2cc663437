/*
 * Opens the daily reward dialog on click. Once per application run, it also opens the dialog by
 * itself a few seconds after the home screen first loads, if today's reward is still waiting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DortaTix;

namespace CommandoX {

    [AddComponentMenu("CommandoX/GUI/Home/Home Daily Reward Button")]
    public class HomeDailyRewardButton : MonoBehaviour {

        /// <summary>
        /// Static, so it survives scene reloads, and later home screens skip the automatic opening.
        /// </summary>
        private static bool _firstLoad = true;

        [SerializeField] private Dialog _dailyRewardDialog;

        private IEnumerator Start() {
            if (_firstLoad) {
                // Three frames and then three real seconds, unaffected by time scale, pass before
                // the check. The flag is cleared only afterwards, so if the object is destroyed
                // during the wait a later load tries again.
                yield return null;
                yield return null;
                yield return null;

                yield return new WaitForSecondsRealtime(3f);

                // Skipped when there is no active day, when the reward is already collected, or
                // when the dialog is already open.
                if (DailyRewardManager.Instance.ActiveDailyRewardDay > 0 && DailyRewardManager.Instance.TodaysRewardCollected == false && _dailyRewardDialog.gameObject.activeSelf == false) {
                    OpenDialog();
                }

                _firstLoad = false;
            }
        }

        public void Click() {
            OpenDialog();
        }

        public void OpenDialog() {
            _dailyRewardDialog.OpenDialog();
        }
    }
}
