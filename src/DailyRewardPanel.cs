/*
 * Shows the five-day reward strip and handles clicks on it. SetupDisplay reads the amounts from
 * the save data and the current day from DailyRewardManager, then sets every tile's state. A click
 * collects only when it names the active day, and the strip is rebuilt after every click.
 */
using UnityEngine;
using DortaTix;

namespace CommandoX {
    [AddComponentMenu("CommandoX/GUI/Home/Daily Reward Panel")]
    public class DailyRewardPanel : Singleton<DailyRewardPanel> {


        /// <summary>
        /// Needs at least five tiles in day order; index 0 is day one.
        /// </summary>
        [SerializeField] private DailyRewardButton[] _dailyRewardButtons;

        // Start is called before the first frame update
        void Start() {
            SetupDisplay();
        }

        public void SetupDisplay() {
            _dailyRewardButtons[0].SetCash(SavegameManager.Instance.userData.dailyRewardData.day1Cash);
            _dailyRewardButtons[1].SetCash(SavegameManager.Instance.userData.dailyRewardData.day2Cash);
            _dailyRewardButtons[2].SetCash(SavegameManager.Instance.userData.dailyRewardData.day3Cash);
            _dailyRewardButtons[3].SetCash(SavegameManager.Instance.userData.dailyRewardData.day4Cash);
            // Day five's weapon is the base index plus the player's saved offset, e.g. 3 + 2 shows
            // weapon 5.
            _dailyRewardButtons[4].SetWeapon(SavegameManager.Instance.userData.dailyRewardData.day5WeaponIdStart + SavegameManager.Instance.userData.playerData.dailyRewardDay5WeaponId);

            // Marks the days before the active one. With ActiveDailyRewardDay 3, tiles 0 and 1
            // become Disabled, tile 2 is highlighted, and tiles 3 and 4 become Normal.
            for (int i = 1; i < DailyRewardManager.Instance.ActiveDailyRewardDay; i++) {
                _dailyRewardButtons[i - 1].SetButtonState(DailyRewardButton.ButtonState.Disabled);
            }
            // A day of 0 highlights nothing, and the last loop sets all five tiles Normal.
            if (DailyRewardManager.Instance.ActiveDailyRewardDay > 0) {
                if (DailyRewardManager.Instance.TodaysRewardCollected) {
                    _dailyRewardButtons[DailyRewardManager.Instance.ActiveDailyRewardDay - 1].SetButtonState(DailyRewardButton.ButtonState.HighlightDisabled);
                } else {
                    _dailyRewardButtons[DailyRewardManager.Instance.ActiveDailyRewardDay - 1].SetButtonState(DailyRewardButton.ButtonState.Highlighted);
                }
            }
            for (int i = DailyRewardManager.Instance.ActiveDailyRewardDay + 1; i <= 5; i++) {
                _dailyRewardButtons[i - 1].SetButtonState(DailyRewardButton.ButtonState.Normal);
            }
        }

        public void OnRewardButtonClick(int dayId) {
            // A click on any other day changes nothing but still redraws the strip.
            if(dayId == DailyRewardManager.Instance.ActiveDailyRewardDay) {
                DailyRewardManager.Instance.CollectTodaysReward();
            }

            SetupDisplay();
        }
    }
}
