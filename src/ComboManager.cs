/*
 * Each frame, checks whether the saved combo deadline has passed. If so, it toggles the saved
 * active combo between none and a random unused one, schedules the next change, and raises
 * event_OnComboChange so listeners can refresh.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using DortaTix;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/Managers/Combo Manager")]
    public class ComboManager : Singleton<ComboManager>
    {
        public UnityEvent event_OnComboChange = new UnityEvent();

        private void Update()
        {
            UpdateCombo();
        }

        private void UpdateCombo()
        {
            if (DateTime.Now.Ticks > Singleton<SavegameManager>.Instance.userData.playerData.storeNextComboTimeTicks)
            {
                if (Singleton<SavegameManager>.Instance.userData.playerData.activeComboId < 0)
                {
                    // Makes at most five random picks; if each one hits a used combo,
                    // activeComboId stays below zero until the next period.
                    for (int i = 5; i > 0; i -= 1)
                    {
                        int randomValue = UnityEngine.Random.Range(0, Singleton<SavegameManager>.Instance.userData.storePanelData.combos.Length);
                        if (!Singleton<SavegameManager>.Instance.userData.storePanelData.combos[randomValue].used)
                        {
                            Singleton<SavegameManager>.Instance.userData.playerData.activeComboId = randomValue;
                            break;
                        }
                    }
                }
                else
                {
                    Singleton<SavegameManager>.Instance.userData.playerData.activeComboId = -1;
                }

                // comboTimeReset is in seconds; multiplying by TicksPerSecond turns, say, 3600
                // into 36,000,000,000 ticks, so the next change comes one hour after now.
                Singleton<SavegameManager>.Instance.userData.playerData.storeNextComboTimeTicks = DateTime.Now.Ticks + Singleton<SavegameManager>.Instance.userData.storePanelData.comboTimeReset * TimeSpan.TicksPerSecond;

                event_OnComboChange.Invoke();
            }
            
        }
    }
}
