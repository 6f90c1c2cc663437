/*
 * Plays a rewarded video, acts on its result, and logs an analytics event naming the button that
 * asked for it.
 */
using DortaTix;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/Managers/Watch AD For Cash")]
    public class WatchADForCash : Singleton<WatchADForCash>
    {
        public void WatchADNow(string buttonPosition)
        {
            // Only a finished ad pays: watchADBonus is added to Salary, and the next allowed watch
            // time is set watchADTimeReset seconds ahead. For example, 300 seconds adds
            // 3,000,000,000 ticks. A skipped or failed ad only shows a popup.
            Singleton<ADsManager>.Instance.ShowRewardedVideo(result => {
                if (result == ADShowResult.Finished)
                {
                    Singleton<GameData>.Instance.Salary += Singleton<SavegameManager>.Instance.userData.storePanelData.watchADBonus;
                    Singleton<SavegameManager>.Instance.userData.playerData.storeNextWatchADTimeTicks = System.DateTime.Now.Ticks + Singleton<SavegameManager>.Instance.userData.storePanelData.watchADTimeReset * System.TimeSpan.TicksPerSecond;
                }
                else if (result == ADShowResult.Skipped)
                {
                    Singleton<DialogCanvas>.Instance.ShowPopupTextDialog("AD Skipped", "Watch complete AD to get reward", null);
                }
                else if (result == ADShowResult.Failed)
                {
                    Singleton<DialogCanvas>.Instance.ShowPopupTextDialog("AD Failed", "AD Failed to load", null);
                }
            });

            // Logged on every call, whatever the ad result.
            AnalyticsEvent.Custom("Watch AD for Cash", new System.Collections.Generic.Dictionary<string, object>
            {
                { "Button Position", buttonPosition }
            });
        }
    }
}
