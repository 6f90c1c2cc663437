/*
 * Runs a five-step daily reward streak whose state lives in the savegame's player data. On Start,
 * UpdateReward compares the clock with the stored streak start and day number. It then starts the
 * streak, advances it one day, or restarts it at day 2 after a missed day, and it clears the
 * collected flag whenever it moves. CollectTodaysReward pays the mapped day's reward once, either
 * cash added to Salary or a weapon unlock, and sets the flag. Further calls then do nothing until
 * the next advance.
 */
using System;
using System.Collections.Generic;
using DortaTix;
using UnityEngine;
using UnityEngine.Analytics;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/Managers/Daily Reward Manager")]
    public class DailyRewardManager : Singleton<DailyRewardManager>
    {
        /// <summary>
        /// Maps the stored day to a switch index by subtracting one and clamping to 0..5. Stored 3
        /// gives 2 and pays day2Cash, stored 6 gives 5 and unlocks the weapon, and stored 0 or 1
        /// gives 0, which matches no case.
        /// </summary>
        public int ActiveDailyRewardDay
        {
            get { return Mathf.Clamp(Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardActiveDay - 1, 0, 5); }
        }

        /// <summary>
        /// One day in 100-nanosecond ticks (864,000,000,000), the same unit as DateTime.Ticks and
        /// the stored start time.
        /// </summary>
        public long TicksPerDay
        {
            get { return TimeSpan.TicksPerDay; }
        }

        /// <summary>
        /// Reads and writes the savegame flag directly; the setter is private, so only this class
        /// changes it.
        /// </summary>
        public bool TodaysRewardCollected
        {
            get { return Singleton<SavegameManager>.Instance.userData.playerData.todaysRewardCollected; }

            private set { Singleton<SavegameManager>.Instance.userData.playerData.todaysRewardCollected = value; }
        }

        private void Start()
        {
            UpdateReward();
        }

        /// <summary>
        /// Returns at once if today's flag is already set. Otherwise it pays the case for
        /// ActiveDailyRewardDay and logs an analytics event with that day number.
        /// </summary>
        public void CollectTodaysReward()
        {
            if (!TodaysRewardCollected)
            {
                switch (ActiveDailyRewardDay)
                {
                    case 1:
                        Singleton<SavegameManager>.Instance.userData.playerData.Salary += Singleton<SavegameManager>.Instance.userData.dailyRewardData.day1Cash;
                        AnalyticsEvent.Custom("Daily Reward Collect", new Dictionary<string, object>
                        {
                            { "Day", 1 }
                        });
                        break;
                    case 2:
                        Singleton<SavegameManager>.Instance.userData.playerData.Salary += Singleton<SavegameManager>.Instance.userData.dailyRewardData.day2Cash;
                        AnalyticsEvent.Custom("Daily Reward Collect", new Dictionary<string, object>
                        {
                            { "Day", 2 }
                        });
                        break;
                    case 3:
                        Singleton<SavegameManager>.Instance.userData.playerData.Salary += Singleton<SavegameManager>.Instance.userData.dailyRewardData.day3Cash;
                        AnalyticsEvent.Custom("Daily Reward Collect", new Dictionary<string, object>
                        {
                            { "Day", 3 }
                        });
                        break;
                    case 4:
                        Singleton<SavegameManager>.Instance.userData.playerData.Salary += Singleton<SavegameManager>.Instance.userData.dailyRewardData.day4Cash;
                        AnalyticsEvent.Custom("Daily Reward Collect", new Dictionary<string, object>
                        {
                            { "Day", 4 }
                        });
                        break;
                    case 5:
                        // Unlocks the weapon at dailyRewardDay5WeaponId past day5WeaponIdStart;
                        // UpdateReward keeps that sum below the weapon count.
                        Singleton<SavegameManager>.Instance.userData.weaponData.weapons[Singleton<SavegameManager>.Instance.userData.dailyRewardData.day5WeaponIdStart + Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardDay5WeaponId].locked = false;
                        AnalyticsEvent.Custom("Daily Reward Collect", new Dictionary<string, object>
                        {
                            { "Day", 5 }
                        });
                        break;
                    default:
                        break;
                }

                // Set after every case, including default. At index 0 the day counts as collected
                // even though nothing was paid.
                TodaysRewardCollected = true;
            }
        }

        /// <summary>
        /// Called only from Start, so the streak is checked once each time this component starts;
        /// if the current day has not yet ended, nothing changes.
        /// </summary>
        private void UpdateReward()
        {
            // The current day ends at start plus activeDay days. With day 2, a time between
            // start+2d and start+3d steps to day 3, and a time at or past start+3d counts as a
            // missed day.
            if (DateTime.Now.Ticks > Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardStartTimeTicks + (TicksPerDay * Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardActiveDay))
            {
                if (Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardActiveDay < 5)
                {
                    // Day 0 means no streak yet; its threshold is the start time itself, and the
                    // streak begins now at day 1.
                    if (Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardActiveDay == 0)
                    {
                        Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardStartTimeTicks = DateTime.Now.Ticks;
                        Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardActiveDay = 1;
                        TodaysRewardCollected = false;
                    }
                    else if (DateTime.Now.Ticks < Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardStartTimeTicks + (TicksPerDay * (Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardActiveDay + 1)))
                    {
                        // Still inside the next one-day window, so the player came back in time
                        // and moves up one day.
                        Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardActiveDay++;
                        TodaysRewardCollected = false;
                    }
                    else
                    {
                        // A whole day was skipped. Moving the start one day back lands the player
                        // on day 2 now, and the next advance comes once start plus two days, that
                        // is now plus one day, has passed.
                        Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardStartTimeTicks = DateTime.Now.Ticks - TicksPerDay;
                        Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardActiveDay = 2;
                        TodaysRewardCollected = false;
                    }
                }
                else if (Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardActiveDay == 5)
                {
                    // Day 5 follows the same rules but can step to 6, which maps to index 5 and
                    // unlocks the day-5 weapon; a miss again restarts at day 2.
                    if (DateTime.Now.Ticks < Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardStartTimeTicks + (TicksPerDay * (Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardActiveDay + 1)))
                    {
                        Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardActiveDay++;
                        TodaysRewardCollected = false;
                    }
                    else
                    {
                        Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardStartTimeTicks = DateTime.Now.Ticks - TicksPerDay;
                        Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardActiveDay = 2;
                        TodaysRewardCollected = false;
                    }
                }
                else
                {
                    // Past day 5: restart at day 2 and move on to the next day-5 weapon, clamped
                    // so that day5WeaponIdStart plus it stays below the weapon count.
                    Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardStartTimeTicks = DateTime.Now.Ticks - TicksPerDay;
                    Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardActiveDay = 2;
                    // With 10 weapons and day5WeaponIdStart 7, the id goes 0, 1, 2 and then stays
                    // at 2, so the last weapon is offered again.
                    Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardDay5WeaponId = Mathf.Clamp(Singleton<SavegameManager>.Instance.userData.playerData.dailyRewardDay5WeaponId + 1, 0, (Singleton<SavegameManager>.Instance.userData.weaponData.weapons.Length - 1 - Singleton<SavegameManager>.Instance.userData.dailyRewardData.day5WeaponIdStart));
                    TodaysRewardCollected = false;
                }
            }
        }
    }
}
