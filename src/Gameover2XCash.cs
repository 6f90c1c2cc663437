/*
 * Shows the cash earned in a mission on the game-over screen and lets the player double it. Start
 * samples salary, and SetGameOverDisplay later takes the difference. If the save flag
 * salary2XEverytime is set, the reward is doubled at once; otherwise the watch-ad button is
 * enabled. A finished rewarded video adds the earned amount to salary again, while skipped or
 * failed videos show a popup. Each result is logged to analytics under one event name.
 */
using UnityEngine;
using UnityEngine.UI;
using DortaTix;
using UnityEngine.Analytics;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/Gameover 2XCash")]
    public class Gameover2XCash : MonoBehaviour
    {
        [SerializeField] private Text _missionOverEarnedCashText;
        [SerializeField] private Text _missionOverWatchADText;
        [SerializeField] private Button _missionOverWatchADButton;
        [SerializeField] private Animator _missionOverWatchADButtonAnimator;

        private float _startCash;
        private float _cashEarned;

        private void Start()
        {
            // This is the baseline for earnings. If SetGameOverDisplay runs before Start, the
            // baseline is 0 and the whole salary counts as earned.
            _startCash = Singleton<SavegameManager>.Instance.userData.playerData.Salary;
        }

        public void SetGameOverDisplay()
        {
            // Example: start 1,000 and salary 1,750 at game over give 750 earned, shown as "750"
            // with the "#,0" format.
            _cashEarned = Singleton<SavegameManager>.Instance.userData.playerData.Salary - _startCash;
            
            _missionOverEarnedCashText.text = _cashEarned.ToString("#,0");

            if (Singleton<SavegameManager>.Instance.userData.playerData.salary2XEverytime)
            {
                DoubleTheReward();
            }
            else
            {
                SetWatchAD2XButtonDisplay(true);    
            }
        }

        public void ClickWatchAD2XButton()
        {
            Singleton<ADsManager>.Instance.ShowRewardedVideo(WatchADCallback);
        }

        private void WatchADCallback(ADShowResult result)
        {
            // Only Finished grants the reward. Any result other than Finished or Skipped is
            // reported as a load failure.
            if (result == ADShowResult.Finished)
            {
                DoubleTheReward();
                AnalyticsEvent.Custom("GameOver 2X Button Click", new System.Collections.Generic.Dictionary<string, object>()
                {
                    {"AD Result", "Finished"}
                });
            }
            else if(result == ADShowResult.Skipped)
            {
                Singleton<DialogCanvas>.Instance.ShowPopupTextDialog("2X Cash", "AD was skipped");
                
                AnalyticsEvent.Custom("GameOver 2X Button Click", new System.Collections.Generic.Dictionary<string, object>()
                {
                    {"AD Result", "Skipped"}
                });
            }
            else
            {
                Singleton<DialogCanvas>.Instance.ShowPopupTextDialog("2X Cash", "AD failed to load");
                
                AnalyticsEvent.Custom("GameOver 2X Button Click", new System.Collections.Generic.Dictionary<string, object>()
                {
                    {"AD Result", "Failed"}
                });
            }
        }

        private void DoubleTheReward()
        {
            // Adds the earned amount a second time, so 750 earned becomes a total gain of 1,500.
            // It then disables the ad button so the player cannot claim again through it.
            Singleton<SavegameManager>.Instance.userData.playerData.Salary += _cashEarned;
            _missionOverEarnedCashText.text = _cashEarned.ToString("#,0") + "<color=white>  x2</color>";
            SetWatchAD2XButtonDisplay(false);
        }

        private void SetWatchAD2XButtonDisplay(bool active)
        {
            if (active)
            {
                _missionOverWatchADButton.interactable = true;
                _missionOverWatchADText.enabled = true; 
                _missionOverWatchADButtonAnimator.enabled = true;
            }
            else
            {
                _missionOverWatchADButton.interactable = false;
                _missionOverWatchADText.enabled = false;    
                _missionOverWatchADButtonAnimator.enabled = false;
            }
        }
    } 
}
